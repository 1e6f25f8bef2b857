using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// An account of the budget chart.
	/// </summary>
	public class ContaDoBudgetDTO
	{
		public byte[] TimeStamp { get; set; }

		public string Nome { get; set; }

		/// <summary>
		/// The parent account; null for a top-level account.
		/// </summary>
		public int? IdContaMae { get; set; }

		public int Grau { get; set; }

		public int Ordem { get; set; }

		/// <summary>
		/// Debit or credit.
		/// </summary>
		public string Natureza { get; set; }
	}
}
