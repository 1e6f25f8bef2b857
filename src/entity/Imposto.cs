using System;

namespace Domain.entity
{
	/// <summary>
	/// Registered tax: rates (percentages), withholding minimum and the accounts its entries use.
	/// </summary>
	public class Imposto : BasicEntity
	{
		public string Nome { get; set; }

		public decimal Aliquota { get; set; }

		/// <summary>
		/// Withholding percentage.
		/// </summary>
		public decimal Retencao { get; set; }

		public decimal ValorMinimoRetencao { get; set; }

		public decimal AliquotaFormacaoDePreco { get; set; }

		public int? IdContaContabilDebito { get; set; }

		public int CodigoReduzidoContaContabilDebito { get; set; }

		public string NomeContaContabilDebito { get; set; }

		public int? IdContaContabilCredito { get; set; }

		public int? IdContaContabilRetencao { get; set; }
	}
}
