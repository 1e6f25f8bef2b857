using System;
using Domain.Financeiro;

namespace DataTransfer.DTO
{
	/// <summary>
	/// The form that settles payables against a supplier advance: the account the advances are held
	/// on and how the charges, discounts and exchange variation are classified.
	/// </summary>
	public class BaixaDeContasAPagarContraAdiantamentoDTO
	{
		public int IdEmpresa { get; set; }

		public int IdContaContabilVinculadaAosAdiantamentos { get; set; }

		public PagamentoDeTitulosBO.ClassificacaoContabil ClassificacaoDesconto { get; set; }

		public PagamentoDeTitulosBO.ClassificacaoContabil ClassificacaoMulta { get; set; }

		public PagamentoDeTitulosBO.ClassificacaoContabil ClassificacaoJuros { get; set; }

		public PagamentoDeTitulosBO.ClassificacaoContabil ClassificacaoOutrosAcrescimos { get; set; }

		public PagamentoDeTitulosBO.ClassificacaoContabil ClassificacaoVariacaoCambial { get; set; }

		/// <summary>
		/// A payable settled against the advance, with its charges, discounts and the accrued
		/// interest to write off.
		/// </summary>
		public class Baixa
		{
			public int IdContaAPagar { get; set; }

			public int IdFornecedor { get; set; }

			public string NomeDoFornecedor { get; set; }

			public int IdAnoAgricola { get; set; }

			public string NumeroDocumento { get; set; }

			public decimal ValorPrincipal { get; set; }

			public decimal ValorDaMulta { get; set; }

			public decimal ValorDosJuros { get; set; }

			public decimal ValorDeOutrosAcrescimos { get; set; }

			public decimal ValorDosDescontos { get; set; }

			public decimal ValorDaVariacaoCambial { get; set; }

			public decimal ValorParaPagamento { get; set; }

			public decimal ValorBaixaProvisaoJuros { get; set; }
		}
	}
}
