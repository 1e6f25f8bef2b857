using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// An allocation by percentage from a cost centre to cost centres or service contracts.
	/// </summary>
	public class RateioDTO
	{
		public DateTime DataDeReferencia { get; set; }

		public int IdAnoAgricola { get; set; }

		public int IdEmpresa { get; set; }

		public int? IdCentroDeCustos { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		public List<Destino> Destinos { get; set; } = new List<Destino>();

		/// <summary>
		/// A share of the allocation: TipoDeDestino 1 is a cost centre, any other a service
		/// contract (IdDestino is the one or the other).
		/// </summary>
		public class Destino
		{
			public int TipoDeDestino { get; set; }

			public int IdDestino { get; set; }

			public int? IdUnidadeDeNegocio { get; set; }

			public decimal Percentagem { get; set; }
		}

		/// <summary>
		/// An account whose value is allocated.
		/// </summary>
		public class Origem
		{
			public int IdContaContabil { get; set; }

			public decimal ValorARatear { get; set; }
		}
	}
}
