using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// An allocation of an account balance over service contracts.
	/// </summary>
	public class RateioPorContratoDTO
	{
		public DateTime DataDeReferencia { get; set; }

		public int IdAnoAgricola { get; set; }

		public int IdEmpresa { get; set; }

		public int? IdCentroDeCustos { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		public ContaContabilDTO ContaDeOrigem { get; set; }

		public decimal ValorARatear { get; set; }

		public List<Contrato> Contratos { get; set; } = new List<Contrato>();

		/// <summary>
		/// A service contract's share of the allocation.
		/// </summary>
		public class Contrato
		{
			public int IdContrato { get; set; }

			public int? IdUnidadeDeNegocio { get; set; }

			public decimal Valor { get; set; }
		}
	}
}
