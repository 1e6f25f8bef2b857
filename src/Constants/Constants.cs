using System;

namespace Constants
{
	/// <summary>
	/// Fixed values the records hold.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// How a supplier's rebates are booked: not at all, as a discount on the purchase, or
		/// billed to the supplier.
		/// </summary>
		public static class FormasDeLancamentoDeRebates
		{
			public const string NaoSeAplica = "Não se aplica";

			public const string Desconto = "Desconto";

			public const string Faturamento = "Faturamento";
		}
	}
}
