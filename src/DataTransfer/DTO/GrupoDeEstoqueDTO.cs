using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A stock group: its stock account and the cost or expense account its items go to when consumed.
	/// </summary>
	public class GrupoDeEstoqueDTO
	{
		public int Id { get; set; }

		public string Nome { get; set; }

		public int IdContaContabil { get; set; }

		public int? IdCustoDespesa { get; set; }
	}
}
