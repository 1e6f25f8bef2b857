using System;
using DataTransfer.DTO;

namespace Domain.entity
{
	/// <summary>
	/// An account payable (a title or a forecast) with its supplier, dates, amounts in local
	/// currency and, for foreign-currency titles, the document in the foreign currency.
	/// </summary>
	public class ContaAPagar : BasicEntity
	{
		/// <summary>
		/// "Titulo" or "Previsao".
		/// </summary>
		public string Tipo { get; set; }

		public int? CodigoDoTipoDeDocumento { get; set; }

		public int IdEmpresa { get; set; }

		public string NomeDaEmpresa { get; set; }

		public int IdFornecedor { get; set; }

		public string NomeDoFornecedor { get; set; }

		public string NomeFantasiaDoFornecedor { get; set; }

		public string RazaoSocialENomeFantasiaDoFornecedor { get; set; }

		public int? IdContaContabilFornecedor { get; set; }

		public string NomeDaContaContabilDoFornecedor { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		public string NomeDaUnidadeDeNegocio { get; set; }

		public int IdAnoAgricola { get; set; }

		public string NomeDoAnoAgricola { get; set; }

		public int IdMoeda { get; set; }

		public string NomeDaMoeda { get; set; }

		public string SimboloDaMoeda { get; set; }

		public string NumeroDocumento { get; set; }

		public string NumeroDoPedido { get; set; }

		/// <summary>
		/// "n/total", e.g. "1/1".
		/// </summary>
		public string NumeroParcela { get; set; }

		public DateTime? DataEmissao { get; set; }

		public DateTime DataVencimento { get; set; }

		public DateTime DataFluxoDeCaixa { get; set; }

		public string Observacoes { get; set; }

		/// <summary>
		/// Kind of record that generated the title, e.g. "Financiamento"; IdOrigem is that record's Id.
		/// </summary>
		public string Origem { get; set; }

		public int? IdOrigem { get; set; }

		public string FormaDeCobranca { get; set; }

		public string Tag1 { get; set; }

		public string Tag2 { get; set; }

		/// <summary>
		/// Total in local currency: principal plus provisioned interest plus exchange variation.
		/// </summary>
		public decimal Valor { get; set; }

		public decimal ValorPrincipal { get; set; }

		public decimal ValorDosJurosProvisionados { get; set; }

		public decimal ValorDaVariacaoCambial { get; set; }

		/// <summary>
		/// Part of the exchange variation already paid.
		/// </summary>
		public decimal ValorDaVariacaoCambialPaga { get; set; }

		/// <summary>
		/// Total in the foreign currency, for foreign-currency titles.
		/// </summary>
		public decimal? ValorTotalEmMoedaEstrangeira { get; set; }

		public DocumentoEmMoedaEstrangeira DocumentoEmMoedaEstrangeira { get; set; }

		public int? IdContaDeDebitoDaProvisaoDeJuros { get; set; }

		public int? IdContaDeCreditoDaProvisaoDeJuros { get; set; }

		public int? IdNotaDeDebito { get; set; }

		public string DescricaoDaNotaDeDebito { get; set; }

		/// <summary>
		/// How the title is booked, e.g. "Nenhuma".
		/// </summary>
		public string Contabilizacao { get; set; }

		/// <summary>
		/// The title's accounting entry.
		/// </summary>
		public LancamentoContabilDTO LancamentoContabil { get; set; }
	}
}
