using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// The accrual-period adjustment of a service invoice: its revenue entry moved, with its tax lines, from the
	/// original reference month to the adjusted one.
	/// </summary>
	public class AjusteDeCompetenciaDeNFDTO
	{
		public DateTime DataDeReferenciaOriginal { get; set; }

		public DateTime DataDeReferenciaAjustada { get; set; }

		public int IdEmpresa { get; set; }

		public string NomeDaEmpresa { get; set; }

		/// <summary>
		/// The revenue entry the adjustment comes from.
		/// </summary>
		public int IdLancamento { get; set; }

		public string NumeroDocumento { get; set; }

		public string Observacoes { get; set; }

		/// <summary>
		/// The lines to move: the revenue lines and the tax lines.
		/// </summary>
		public LancamentoContabilDTO LancamentoAjustado { get; set; }
	}
}
