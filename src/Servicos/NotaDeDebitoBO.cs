using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.bo;
using Domain.Financeiro;

namespace Domain.Servicos
{
	/// <summary>
	/// Debit note issued to a customer for expenses of a reference period. The company, customer,
	/// period and items are plain data the caller fills; the total is the sum of the items.
	/// </summary>
	public class NotaDeDebitoBO : BasicBO
	{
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

		private DateTime dataDeEmissao;
		public DateTime DataDeEmissao
		{
			get { return dataDeEmissao; }
			set
			{
				if (dataDeEmissao == value)
					return;

				dataDeEmissao = value;
				OnPropertyChanged(nameof(DataDeEmissao));
			}
		}

		private string nomeDoContato;
		public string NomeDoContato
		{
			get { return nomeDoContato; }
			set
			{
				if (string.Equals(nomeDoContato, value, StringComparison.Ordinal))
					return;

				nomeDoContato = value;
				OnPropertyChanged(nameof(NomeDoContato));
			}
		}

		public EmpresaDTO Empresa { get; set; }

		public DadosDoCliente Cliente { get; set; }

		public Periodo PeriodoDeReferencia { get; set; }

		public List<Item> Itens { get; set; } = new List<Item>();

		/// <summary>
		/// Sum of the items' values; zero with no items.
		/// </summary>
		public decimal ValorTotal
		{
			get { return Itens == null ? decimal.Zero : Itens.Sum(i => i.Valor); }
		}

		/// <summary>
		/// Expense charged on the note.
		/// </summary>
		public class Item
		{
			public int Id { get; set; }

			public DateTime DataDoDocumento { get; set; }

			public string Descricao { get; set; }

			public decimal Valor { get; set; }
		}

		/// <summary>
		/// Customer as printed on the note.
		/// </summary>
		public class DadosDoCliente
		{
			public string Nome { get; set; }

			public Municipio Municipio { get; set; }
		}

		public class Municipio
		{
			public string Nome { get; set; }

			public UnidadeDaFederacaoBO Estado { get; set; }
		}

		/// <summary>
		/// Reference period, e.g. "Março/2024".
		/// </summary>
		public class Periodo
		{
			public string Descricao { get; set; }
		}
	}
}
