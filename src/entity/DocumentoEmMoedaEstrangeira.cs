using System;

namespace Domain.entity
{
	/// <summary>
	/// The foreign-currency side of a payable or receivable: its principal and interest in the
	/// foreign currency, the exchange rates (local currency per unit of the foreign one) at the
	/// start and at the end, and those amounts converted into local currency.
	/// </summary>
	public class DocumentoEmMoedaEstrangeira : BasicEntity
	{
		/// <summary>
		/// Principal in the foreign currency.
		/// </summary>
		public decimal ValorPrincipal { get; set; }

		/// <summary>
		/// Interest in the foreign currency.
		/// </summary>
		public decimal ValorDosJuros { get; set; }

		/// <summary>
		/// Initial exchange rate: local currency per unit of the foreign currency.
		/// </summary>
		public decimal CambioInicial { get; set; }

		/// <summary>
		/// Final exchange rate: local currency per unit of the foreign currency.
		/// </summary>
		public decimal CambioFinal { get; set; }

		public decimal ValorPrincipalAoCambioInicial { get; set; }

		public decimal ValorDosJurosAoCambioInicial { get; set; }

		public decimal ValorPrincipalAoCambioFinal { get; set; }

		/// <summary>
		/// Principal plus interest at the final rate.
		/// </summary>
		public decimal ValorTotalAoCambioFinal { get; set; }

		/// <summary>
		/// Total at the final rate minus total at the initial rate: positive when the foreign
		/// currency rose.
		/// </summary>
		public decimal ValorDaVariacaoCambialTotal { get; set; }

		/// <summary>
		/// Converts the foreign amounts into local currency, rounded to cents: principal and
		/// interest at the initial rate, principal and the total (principal plus interest) at the
		/// final rate, and the exchange variation as the total at the final rate minus the total at
		/// the initial rate. USD 1000 + 25 at 5.00 then 5.20 gives 5000 + 125, a final total of
		/// 5330 and a variation of 205.
		/// </summary>
		public void Calcula()
		{
			ValorPrincipalAoCambioInicial = decimal.Round(ValorPrincipal * CambioInicial, 2);
			ValorDosJurosAoCambioInicial = decimal.Round(ValorDosJuros * CambioInicial, 2);
			ValorPrincipalAoCambioFinal = decimal.Round(ValorPrincipal * CambioFinal, 2);
			ValorTotalAoCambioFinal = decimal.Round((ValorPrincipal + ValorDosJuros) * CambioFinal, 2);
			ValorDaVariacaoCambialTotal = ValorTotalAoCambioFinal - (ValorPrincipalAoCambioInicial + ValorDosJurosAoCambioInicial);
		}

		/// <summary>
		/// An independent copy with every field, Id and TimeStamp included (the timestamp bytes are
		/// copied too); callers that want a new record clear those themselves.
		/// </summary>
		public DocumentoEmMoedaEstrangeira Clona()
		{
			return new DocumentoEmMoedaEstrangeira
			{
				Id = Id,
				TimeStamp = TimeStamp == null ? null : (byte[])TimeStamp.Clone(),
				ValorPrincipal = ValorPrincipal,
				ValorDosJuros = ValorDosJuros,
				CambioInicial = CambioInicial,
				CambioFinal = CambioFinal,
				ValorPrincipalAoCambioInicial = ValorPrincipalAoCambioInicial,
				ValorDosJurosAoCambioInicial = ValorDosJurosAoCambioInicial,
				ValorPrincipalAoCambioFinal = ValorPrincipalAoCambioFinal,
				ValorTotalAoCambioFinal = ValorTotalAoCambioFinal,
				ValorDaVariacaoCambialTotal = ValorDaVariacaoCambialTotal
			};
		}
	}
}
