using System;

namespace Domain.entity
{
	/// <summary>
	/// A receipt of a receivable title.
	/// </summary>
	public class RecebimentoDeTitulo : BasicEntity
	{
		public int IdCliente { get; set; }

		public DateTime DataRecebimento { get; set; }

		public string NumeroDocumento { get; set; }

		public decimal ValorRecebido { get; set; }
	}
}
