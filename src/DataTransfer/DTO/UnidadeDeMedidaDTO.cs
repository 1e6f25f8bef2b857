using System;

namespace DataTransfer.DTO
{
	public class UnidadeDeMedidaDTO
	{
		public int Id { get; set; }

		public string Abreviatura { get; set; }

		/// <summary>
		/// The basic unit this unit is a multiple of, if any.
		/// </summary>
		public int? IdUnidadeBasica { get; set; }

		/// <summary>
		/// How many basic units one of this unit holds (e.g. 12 for a dozen).
		/// </summary>
		public decimal Multiplo { get; set; }

		/// <summary>
		/// Kilograms in one of this unit; null when the unit is not a weight.
		/// </summary>
		public decimal? FatorDeConversaoParaKg { get; set; }
	}
}
