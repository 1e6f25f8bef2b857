using System;

namespace DataTransfer.DTO
{
	public class ParametrosDeIntegracaoFrotasDTO
	{
		/// <summary>
		/// Billing settings of one fleet-integration origin (client).
		/// </summary>
		public class Origem
		{
			public int IdCliente { get; set; }

			/// <summary>
			/// Contractual discount on parts, as a percentage.
			/// </summary>
			public decimal DescontoContratualPecas { get; set; }

			/// <summary>
			/// Contractual discount on services, as a percentage.
			/// </summary>
			public decimal DescontoContratualServicos { get; set; }

			/// <summary>
			/// "Dias corridos" counts calendar days; anything else counts business days.
			/// </summary>
			public string MetodoDeCalculoVencimentoFaturas { get; set; }

			public int DiasVencimentoFaturas { get; set; }
		}
	}
}
