using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A line of the accounting provision of a payable.
	/// </summary>
	public class ProvisaoContabilDeContaAPagarDTO
	{
		public int IdContaAPagar { get; set; }

		public int IdContaContabil { get; set; }

		public int? IdCentroDeCusto { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		public int? IdClienteFornecedor { get; set; }

		public decimal Valor { get; set; }
	}
}
