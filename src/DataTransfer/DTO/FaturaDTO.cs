/*
 * Carries an invoice as mutable data: header fields plus three BindingList collections, each
 * starting empty so callers can add rows at once. Nested Item, Duplicata and Desconto types
 * describe those rows, and Desconto declares no members. Nothing here computes totals, so
 * ValorTotalBruto and ValorTotalLiquido hold whatever the caller sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Invoice with its items, discounts and installments (duplicatas).
	/// </summary>
	public class FaturaDTO
	{
		public int Id { get; set; }

		public string TipoDeFatura { get; set; }

		public DateTime DataDeEmissao { get; set; }

		public int IdEmpresa { get; set; }

		public string NomeDaEmpresa { get; set; }

		public int IdCliente { get; set; }

		public string NomeDoCliente { get; set; }

		public int? IdAnoAgricola { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		/// <summary>
		/// Not derived from Itens; keeping it in step with the items is the caller's job.
		/// </summary>
		public decimal ValorTotalBruto { get; set; }

		public decimal ValorTotalLiquido { get; set; }

		public BindingList<Item> Itens { get; set; } = new BindingList<Item>();

		public BindingList<Desconto> Descontos { get; set; } = new BindingList<Desconto>();

		public BindingList<Duplicata> Duplicatas { get; set; } = new BindingList<Duplicata>();

		/// <summary>
		/// Appends the items to Itens, in order.
		/// </summary>
		public void AdicionaItens(IEnumerable<Item> itens)
		{
			// Each Add raises its own ListChanged event. A null argument throws, and an empty
			// sequence adds nothing.
			foreach (var item in itens)
			{
				Itens.Add(item);
			}
		}

		public class Duplicata
		{
			public DateTime DataVencimento { get; set; }

			public string NumeroDocumento { get; set; }

			public string NumeroParcela { get; set; }

			public decimal Valor { get; set; }

			public int? IdUnidadeDeNegocio { get; set; }

			public string NFEntrada { get; set; }
		}

		public class Desconto
		{
		}

		public class Item
		{
			/// <summary>
			/// Kind of document the item comes from, e.g. "NOTA DE DÉBITO".
			/// </summary>
			public string TipoDeOrigem { get; set; }

			public int IdOrigem { get; set; }

			public string Especificacao { get; set; }

			public decimal Quantidade { get; set; }

			public decimal PrecoUnitario { get; set; }

			public decimal ValorBruto { get; set; }

			public decimal ValorLiquido { get; set; }

			public decimal ValorDaBaseDeCalculoDasRetencoes { get; set; }
		}
	}
}
