using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// An authorisation to pay a supplier for services (freight, agricultural mechanisation), paid
	/// in instalments.
	/// </summary>
	public class AutorizacaoDePagamentoDeServicosDTO
	{
		public int Id { get; set; }

		public DateTime Data { get; set; }

		public int IdEmpresa { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		public int IdFornecedor { get; set; }

		public string NomeDoFornecedor { get; set; }

		/// <summary>
		/// E.g. "Frete de Compra", "Frete de Venda", "Frete de Grãos" or "Mecanização Agrícola".
		/// </summary>
		public string TipoDeServico { get; set; }

		public string NumeroDocumento { get; set; }

		public int NumeroDeParcelas { get; set; }

		public string Observacoes { get; set; }

		public string FormaDeCobranca { get; set; }

		public class Parcela
		{
			public DateTime DataVencimento { get; set; }

			public decimal Valor { get; set; }
		}
	}
}
