using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A material requisition: the storage location materials are taken from, where their cost goes
	/// (a cost center, or else its fields by area) and the stock movements made against it.
	/// </summary>
	public class RequisicaoDeMaterialDTO
	{
		public int IdLocalDeArmazenagem { get; set; }

		public int IdAnoAgricola { get; set; }

		/// <summary>
		/// When null, the cost is spread over Lavouras by area.
		/// </summary>
		public int? IdCentroDeCusto { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		public List<Lavoura> Lavouras { get; set; } = new List<Lavoura>();

		/// <summary>
		/// Withdrawals (SAIDA) and returns (ENTRADA) already made against the requisition.
		/// </summary>
		public List<MovimentoDeEstoqueDTO> Movimentos { get; set; } = new List<MovimentoDeEstoqueDTO>();

		/// <summary>
		/// A field the requisition's cost is shared over.
		/// </summary>
		public class Lavoura
		{
			public int? IdCentroDeCusto { get; set; }

			public int? IdUnidadeDeNegocio { get; set; }

			public decimal Area { get; set; }
		}
	}
}
