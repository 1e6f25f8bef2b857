using System;
using System.Collections.Generic;

namespace Domain.entity
{
	/// <summary>
	/// Service invoice: its items, taxes and revenue lines, and the totals that
	/// NotaFiscalDeServicosCalculator works out.
	/// </summary>
	public class NotaFiscalDeServicos : BasicEntity
	{
		public int NumeroDaNota { get; set; }

		public DateTime DataDeEmissao { get; set; }

		public DateTime? DataDeVencimento { get; set; }

		public int IdEmpresa { get; set; }

		public int IdCliente { get; set; }

		public string NomeDoCliente { get; set; }

		public bool ClientePessoaJuridica { get; set; }

		public int IdAnoAgricola { get; set; }

		/// <summary>
		/// Municipal taxation nature; 3 is an operation outside the municipality.
		/// </summary>
		public int IdNaturezaTributacaoMunicipal { get; set; }

		/// <summary>
		/// When set, the withholding bases other than ISS are typed by the user and not recalculated.
		/// </summary>
		public bool BaseDeCalculoPersonalizada { get; set; }

		public decimal ValorTotalBruto { get; set; }

		public decimal ValorDeducoes { get; set; }

		public decimal ValorDescontoIncondicionado { get; set; }

		public decimal ValorDescontoCondicionado { get; set; }

		public decimal ValorImpostosRetidos { get; set; }

		public decimal ValorTotalLiquido { get; set; }

		public List<ItemDeNotaFiscalDeServicosEntity> Itens { get; set; } = new List<ItemDeNotaFiscalDeServicosEntity>();

		public List<ImpostoSobreNotaFiscal> Impostos { get; set; } = new List<ImpostoSobreNotaFiscal>();

		public List<Receita> Receitas { get; set; } = new List<Receita>();

		/// <summary>
		/// Revenue line of the invoice, by account, business unit and contract.
		/// </summary>
		public class Receita
		{
			public int IdContaContabil { get; set; }

			public string NomeDaContaContabil { get; set; }

			public int? IdUnidadeDeNegocio { get; set; }

			public string NomeDaUnidadeDeNegocio { get; set; }

			public int? IdContrato { get; set; }

			public string NumeroDoContrato { get; set; }

			public decimal Valor { get; set; }
		}
	}
}
