using System;

namespace Domain.entity
{
	/// <summary>
	/// An advance paid to a supplier.
	/// </summary>
	public class Adiantamento
	{
		public int Id { get; set; }

		public DateTime Data { get; set; }

		public string Historico { get; set; }

		public string NumeroDocumento { get; set; }

		public decimal Valor { get; set; }
	}
}
