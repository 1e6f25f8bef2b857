/*
 * Holds the fields of a billable entry as change-notifying properties on top of BasicBO, which
 * supplies the key, version and the PropertyChanged event. Every setter follows one pattern: it
 * returns early when the new value equals the stored one, otherwise stores it and then raises
 * PropertyChanged with the property's name, so bound screens hear only of real changes.
 */
using System;
using Domain.bo;

namespace Domain.Vendas
{
	/// <summary>
	/// An amount waiting to be billed to a customer.
	/// </summary>
	public class FaturavelBO : BasicBO
	{
		private int idEmpresa;

		public int IdEmpresa
		{
			get { return idEmpresa; }
			set
			{
				// Setting the same value again raises nothing, so writing back the value just read
				// fires no event.
				if (idEmpresa == value)
					return;

				// Stored before notifying, so handlers that read IdEmpresa see the new value.
				idEmpresa = value;
				OnPropertyChanged(nameof(IdEmpresa));
			}
		}

		private int idCliente;

		public int IdCliente
		{
			get { return idCliente; }
			set
			{
				if (idCliente == value)
					return;

				idCliente = value;
				OnPropertyChanged(nameof(IdCliente));
			}
		}

		private int idSacado;

		public int IdSacado
		{
			get { return idSacado; }
			set
			{
				if (idSacado == value)
					return;

				idSacado = value;
				OnPropertyChanged(nameof(IdSacado));
			}
		}

		private string descricao;

		public string Descricao
		{
			get { return descricao; }
			set
			{
				// String == compares by value and ordinally: null equals null, while changing
				// "abc" to "ABC" counts as a change.
				if (descricao == value)
					return;

				descricao = value;
				OnPropertyChanged(nameof(Descricao));
			}
		}

		private string origem;

		public string Origem
		{
			get { return origem; }
			set
			{
				if (origem == value)
					return;

				origem = value;
				OnPropertyChanged(nameof(Origem));
			}
		}

		private int idOrigem;

		public int IdOrigem
		{
			get { return idOrigem; }
			set
			{
				if (idOrigem == value)
					return;

				idOrigem = value;
				OnPropertyChanged(nameof(IdOrigem));
			}
		}

		private string situacao;

		public string Situacao
		{
			get { return situacao; }
			set
			{
				if (situacao == value)
					return;

				situacao = value;
				OnPropertyChanged(nameof(Situacao));
			}
		}

		private string placaOuIdentificacao;

		public string PlacaOuIdentificacao
		{
			get { return placaOuIdentificacao; }
			set
			{
				if (placaOuIdentificacao == value)
					return;

				placaOuIdentificacao = value;
				OnPropertyChanged(nameof(PlacaOuIdentificacao));
			}
		}

		private DateTime dataDeCriacao;

		public DateTime DataDeCriacao
		{
			get { return dataDeCriacao; }
			set
			{
				// DateTime equality compares ticks and ignores Kind, so a value with the same
				// ticks but another Kind raises nothing.
				if (dataDeCriacao == value)
					return;

				dataDeCriacao = value;
				OnPropertyChanged(nameof(DataDeCriacao));
			}
		}

		private DateTime dataDeVencimento;

		public DateTime DataDeVencimento
		{
			get { return dataDeVencimento; }
			set
			{
				if (dataDeVencimento == value)
					return;

				dataDeVencimento = value;
				OnPropertyChanged(nameof(DataDeVencimento));
			}
		}

		private decimal valorMateriais;

		public decimal ValorMateriais
		{
			get { return valorMateriais; }
			set
			{
				// Decimal equality ignores scale: going from 10.5 to 10.50 raises nothing.
				if (valorMateriais == value)
					return;

				valorMateriais = value;
				OnPropertyChanged(nameof(ValorMateriais));
			}
		}

		private decimal valorServicos;

		public decimal ValorServicos
		{
			get { return valorServicos; }
			set
			{
				if (valorServicos == value)
					return;

				valorServicos = value;
				OnPropertyChanged(nameof(ValorServicos));
			}
		}

		private decimal valorTotal;

		/// <summary>
		/// Stored, not derived: nothing here sums ValorMateriais and ValorServicos, so whoever sets
		/// those keeps this total in step.
		/// </summary>
		public decimal ValorTotal
		{
			get { return valorTotal; }
			set
			{
				if (valorTotal == value)
					return;

				valorTotal = value;
				OnPropertyChanged(nameof(ValorTotal));
			}
		}
	}
}
