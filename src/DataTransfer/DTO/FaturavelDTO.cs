using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Something to bill (a fleet service order, an administration fee, a rebate...) waiting to go
	/// on a service invoice.
	/// </summary>
	public class FaturavelDTO
	{
		public int Id { get; set; }

		public int IdEmpresa { get; set; }

		public int IdCliente { get; set; }

		public int IdSacado { get; set; }

		/// <summary>
		/// Kind of origin, e.g. "Ordem de serviço", "Taxa de administração" or "Rebate".
		/// </summary>
		public string Origem { get; set; }

		public int IdOrigem { get; set; }

		public string Situacao { get; set; }

		public string Descricao { get; set; }

		public DateTime DataDeCriacao { get; set; }

		public DateTime DataDeVencimento { get; set; }

		public int IdServico { get; set; }

		public int IdContrato { get; set; }

		public string NumeroDoContrato { get; set; }

		public int IdContaDeReceita { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		public decimal Quantidade { get; set; }

		public string UnidadeDeMedida { get; set; }

		public decimal ValorUnitario { get; set; }

		public decimal ValorTotal { get; set; }

		public decimal ValorTotalAjustado { get; set; }

		public decimal? ValorMateriais { get; set; }

		public decimal? ValorServicos { get; set; }

		public decimal ValorNFsFornecedores { get; set; }

		public decimal ValorRetencoes { get; set; }

		public decimal SaldoFaturamentoAntecipado { get; set; }

		public string NumeroDaNotaDeEmpenho { get; set; }

		public string NumeroDaDotacao { get; set; }

		public string NomeDoDepartamento { get; set; }

		public string NomeDaUnidade { get; set; }

		public string NomeDoCentroDeCustos { get; set; }

		public string PlacaOuIdentificacao { get; set; }
	}
}
