using System;
using DataTransfer.DTO;

namespace Domain.entity
{
	/// <summary>
	/// An account receivable (a title or a forecast) with its customer, dates, amounts in local
	/// currency and, for foreign-currency titles, the document in the foreign currency.
	/// </summary>
	public class ContaAReceber : BasicEntity
	{
		/// <summary>
		/// "Titulo" or "Previsao".
		/// </summary>
		public string Tipo { get; set; }

		public int? CodigoDoTipoDeDocumento { get; set; }

		public int IdEmpresa { get; set; }

		public string NomeDaEmpresa { get; set; }

		public int IdCliente { get; set; }

		public string NomeDoCliente { get; set; }

		public string NomeFantasiaDoCliente { get; set; }

		public string EmailDoCliente { get; set; }

		public int? IdContaContabilCliente { get; set; }

		public int? IdFatura { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		public string NomeDaUnidadeDeNegocio { get; set; }

		public int IdAnoAgricola { get; set; }

		public string NomeDoAnoAgricola { get; set; }

		public int IdMoeda { get; set; }

		public string NomeDaMoeda { get; set; }

		public string SimboloDaMoeda { get; set; }

		public string NumeroDocumento { get; set; }

		/// <summary>
		/// "n/total", e.g. "1/3".
		/// </summary>
		public string NumeroParcela { get; set; }

		public string NfEntrada { get; set; }

		public DateTime? DataEmissao { get; set; }

		public DateTime DataVencimento { get; set; }

		public DateTime DataFluxoDeCaixa { get; set; }

		public string Observacoes { get; set; }

		/// <summary>
		/// Kind of record that generated the title, e.g. "NF Saída"; IdOrigem is that record's Id.
		/// </summary>
		public string Origem { get; set; }

		public int? IdOrigem { get; set; }

		public decimal ValorPrincipal { get; set; }

		public decimal ValorDaVariacaoCambial { get; set; }

		/// <summary>
		/// Part of the exchange variation not received yet.
		/// </summary>
		public decimal ValorDaVariacaoCambialAReceber { get; set; }

		/// <summary>
		/// Total in the foreign currency, for foreign-currency titles.
		/// </summary>
		public decimal? ValorTotalEmMoedaEstrangeira { get; set; }

		public DocumentoEmMoedaEstrangeira DocumentoEmMoedaEstrangeira { get; set; }

		/// <summary>
		/// The title's accounting entry.
		/// </summary>
		public LancamentoContabilDTO LancamentoContabil { get; set; }
	}
}
