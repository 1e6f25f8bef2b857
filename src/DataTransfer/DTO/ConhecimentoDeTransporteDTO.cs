using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A freight bill (CT-e) tied to a supplier invoice; its net value is spread over the items.
	/// </summary>
	public class ConhecimentoDeTransporteDTO
	{
		public decimal ValorTotalLiquido { get; set; }
	}
}
