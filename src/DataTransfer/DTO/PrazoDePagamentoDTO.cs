using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// One instalment of a payment term: due so many days after the order, for a percentage of its total.
	/// </summary>
	public class PrazoDePagamentoDTO
	{
		public int Dias { get; set; }

		public decimal Percentagem { get; set; }
	}
}
