using System;
using System.Collections.Generic;

namespace Domain.entity
{
	/// <summary>
	/// A weighed grain load: shipped from an origin (a storage location or a field) to a
	/// destination, with the weights at both ends, the invoices, and the freight bill of the carrier.
	/// </summary>
	public class Romaneio
	{
		public int Id { get; set; }

		public int IdUsuario { get; set; }

		public DateTime DataEHora { get; set; }

		public int IdAnoAgricola { get; set; }

		public int IdItemDeEstoque { get; set; }

		public string NomeDoItemDeEstoque { get; set; }

		public string NumeroDoLote { get; set; }

		/// <summary>
		/// Kind of origin, e.g. "LAVOURA" for a load straight from a field.
		/// </summary>
		public string TipoDeOrigem { get; set; }

		/// <summary>
		/// Storage location the load leaves; null when it does not leave stock.
		/// </summary>
		public int? IdLocalOrigem { get; set; }

		public string CaptionDoLocalDeOrigem { get; set; }

		public DateTime DataDaSaida { get; set; }

		public string NumeroNotaFiscalOrigem { get; set; }

		/// <summary>
		/// Net weight at the origin in kg, before discounts.
		/// </summary>
		public int PesoLiquidoOrigem { get; set; }

		/// <summary>
		/// Net weight at the origin in kg, after discounts.
		/// </summary>
		public int PesoLiquidoFinalOrigem { get; set; }

		/// <summary>
		/// Storage location the load enters; null when it does not enter stock.
		/// </summary>
		public int? IdLocalDestino { get; set; }

		public string NomeDoLocalDeDestino { get; set; }

		public DateTime DataDaEntrada { get; set; }

		public string NumeroNotaFiscalDestino { get; set; }

		/// <summary>
		/// Net weight at the destination in kg, before discounts.
		/// </summary>
		public int PesoLiquidoDestino { get; set; }

		/// <summary>
		/// Net weight at the destination in kg, after discounts.
		/// </summary>
		public int PesoLiquidoFinalDestino { get; set; }

		public string NomeDoCliente { get; set; }

		public int? IdProdutor { get; set; }

		/// <summary>
		/// Guideline price per kg that values a load from a field.
		/// </summary>
		public decimal PrecoDePauta { get; set; }

		public int? IdTransportadora { get; set; }

		public string NomeDaTransportadora { get; set; }

		/// <summary>
		/// Number of the carrier's freight bill (CTRC).
		/// </summary>
		public string NumeroDoConhecimento { get; set; }

		public decimal ValorLiquidoFrete { get; set; }

		/// <summary>
		/// Where the freight is charged; the debits are expected to add up to ValorLiquidoFrete.
		/// </summary>
		public List<DebitoDoFrete> DebitosDoFrete { get; set; } = new List<DebitoDoFrete>();

		/// <summary>
		/// A share of the freight charged to an account, optionally at a cost center and business unit.
		/// </summary>
		public class DebitoDoFrete
		{
			public int IdContaContabil { get; set; }

			public int? IdCentroDeCustos { get; set; }

			public int? IdUnidadeDeNegocios { get; set; }

			public decimal ValorDebito { get; set; }
		}
	}
}
