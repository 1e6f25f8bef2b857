/*
 * Holds a cash movement on a bank account: its date, description, IdAnoAgricola, company, document
 * number and value, the ContaCorrenteBO it runs through, and the list of PagamentoDeTitulosBO
 * entries it settles. Each setter returns early on an unchanged value, so OnPropertyChanged fires
 * only on a real change.
 */
using System;
using System.Collections.Generic;
using Domain.bo;

namespace Domain.Financeiro
{
	/// <summary>
	/// A cash movement on a bank account and the payables it pays.
	/// </summary>
	public class MovimentacaoFinanceiraBO : BasicBO
	{
		private DateTime data;

		public DateTime Data
		{
			get { return data; }
			set
			{
				if (data == value)
					return;

				data = value;
				OnPropertyChanged(nameof(Data));
			}
		}

		private string descricao;

		public string Descricao
		{
			get { return descricao; }
			set
			{
				if (descricao == value)
					return;

				descricao = value;
				OnPropertyChanged(nameof(Descricao));
			}
		}

		private int idAnoAgricola;

		public int IdAnoAgricola
		{
			get { return idAnoAgricola; }
			set
			{
				if (idAnoAgricola == value)
					return;

				idAnoAgricola = value;
				OnPropertyChanged(nameof(IdAnoAgricola));
			}
		}

		private int idEmpresa;

		public int IdEmpresa
		{
			get { return idEmpresa; }
			set
			{
				if (idEmpresa == value)
					return;

				idEmpresa = value;
				OnPropertyChanged(nameof(IdEmpresa));
			}
		}

		private string numeroDoDocumento;

		public string NumeroDoDocumento
		{
			get { return numeroDoDocumento; }
			set
			{
				if (numeroDoDocumento == value)
					return;

				numeroDoDocumento = value;
				OnPropertyChanged(nameof(NumeroDoDocumento));
			}
		}

		private decimal valor;

		public decimal Valor
		{
			get { return valor; }
			set
			{
				if (valor == value)
					return;

				valor = value;
				OnPropertyChanged(nameof(Valor));
			}
		}

		private ContaCorrenteBO contaCorrente;

		public ContaCorrenteBO ContaCorrente
		{
			get { return contaCorrente; }
			set
			{
				// Static object.Equals counts null against null as unchanged; otherwise the
				// current value's Equals decides.
				if (Equals(contaCorrente, value))
					return;

				contaCorrente = value;
				OnPropertyChanged(nameof(ContaCorrente));
			}
		}

		/// <summary>
		/// Starts as an empty list so callers can add payments at once; adding or removing items in
		/// place raises no change notification, only replacing the whole list does.
		/// </summary>
		private List<PagamentoDeTitulosBO> pagamentosDeTitulos = new List<PagamentoDeTitulosBO>();

		public List<PagamentoDeTitulosBO> PagamentosDeTitulos
		{
			get { return pagamentosDeTitulos; }
			set
			{
				// List<T> compares by reference, so assigning the same list instance is a no-op
				// even after its items changed.
				if (Equals(pagamentosDeTitulos, value))
					return;

				pagamentosDeTitulos = value;
				OnPropertyChanged(nameof(PagamentosDeTitulos));
			}
		}
	}
}
