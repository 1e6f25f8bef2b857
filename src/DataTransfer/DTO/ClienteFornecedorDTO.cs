using System;

namespace DataTransfer.DTO
{
	public class ClienteFornecedorDTO
	{
		public int Id { get; set; }

		public int? IdContaCliente { get; set; }

		public int? IdContaFornecedor { get; set; }

		/// <summary>
		/// Administration fee charged to the customer, as a percentage.
		/// </summary>
		public decimal TaxaDeAdministracao { get; set; }

		/// <summary>
		/// One of Constants.FormasDeLancamentoDeRebates.
		/// </summary>
		public string FormaDeLancamentoDosRebates { get; set; }

		public decimal PercentagemDeRebateMateriais { get; set; }

		public decimal PercentagemDeRebateServicos { get; set; }
	}
}
