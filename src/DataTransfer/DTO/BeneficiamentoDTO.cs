using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A processing run: a quantity of raw material taken from one storage location and turned into
	/// one or more products.
	/// </summary>
	public class BeneficiamentoDTO
	{
		public int Id { get; set; }

		public DateTime Data { get; set; }

		public int IdMateriaPrima { get; set; }

		public ItemDeEstoqueDTO MateriaPrima { get; set; }

		public decimal QuantidadeDeMateriaPrima { get; set; }

		public string NumeroDoLoteDeMateriaPrima { get; set; }

		public int IdLocalDeArmazenagemDaMateriaPrima { get; set; }

		public LocalDeArmazenagem LocalDeArmazenagemDaMateriaPrima { get; set; }

		public List<Produto> Produtos { get; set; } = new List<Produto>();

		/// <summary>
		/// A product of the run and where it is stored.
		/// </summary>
		public class Produto
		{
			public int IdItemDeEstoque { get; set; }

			public ItemDeEstoqueDTO ItemDeEstoque { get; set; }

			public int IdLocalDeArmazenagem { get; set; }

			/// <summary>
			/// Quantity in the product's own unit of measure.
			/// </summary>
			public decimal Quantidade { get; set; }

			/// <summary>
			/// The same quantity in basic units, the common measure the raw material's value is
			/// shared by.
			/// </summary>
			public decimal QuantidadeEmUnidadesBasicas { get; set; }

			public string NumeroDoLote { get; set; }
		}

		/// <summary>
		/// The storage location of the raw material.
		/// </summary>
		public class LocalDeArmazenagem
		{
			public string Nome { get; set; }

			public int IdEmpresa { get; set; }
		}
	}
}
