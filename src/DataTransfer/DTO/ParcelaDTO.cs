using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// One instalment of a title being split: its number, due date and amounts (in the title's
	/// currency).
	/// </summary>
	public class ParcelaDTO
	{
		public int NumeroParcela { get; set; }

		public DateTime DataVencimento { get; set; }

		public decimal ValorPrincipal { get; set; }

		public decimal ValorDosJurosProvisionados { get; set; }

		public decimal Valor { get; set; }
	}
}
