using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Settings for the payables of withheld taxes.
	/// </summary>
	public class ParametrosDasRetencoesDeImpostosDTO
	{
		/// <summary>
		/// The settings of one withheld tax: the account it is provisioned in, the day of the
		/// following month it is due, and the supplier (tax authority) it is paid to. Zero means
		/// not informed.
		/// </summary>
		public class Parametro
		{
			public int IdConta { get; set; }

			public int DiaDeVencimento { get; set; }

			public int IdFornecedor { get; set; }
		}
	}
}
