using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A currency.
	/// </summary>
	public class MoedaDTO
	{
		public string Nome { get; set; }

		/// <summary>
		/// E.g. "R$" or "US$".
		/// </summary>
		public string Simbolo { get; set; }
	}
}
