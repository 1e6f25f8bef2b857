using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// An accrual-period adjustment: an amount of an account moved from its original reference month to another.
	/// </summary>
	public class AjusteDeCompetenciaDTO
	{
		public DateTime DataDeReferenciaOriginal { get; set; }

		public DateTime DataDeReferenciaAjustada { get; set; }

		public int IdContaContabil { get; set; }

		public string NomeDaContaContabil { get; set; }

		/// <summary>
		/// 0 when the adjustment is not tied to a single company.
		/// </summary>
		public int IdEmpresa { get; set; }

		public string NomeDaEmpresa { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		public string NomeDaUnidadeDeNegocio { get; set; }

		/// <summary>
		/// The accounting entry adjusted; 0 when none.
		/// </summary>
		public int IdLancamento { get; set; }

		public string NumeroDocumento { get; set; }

		public string Observacoes { get; set; }

		public decimal Valor { get; set; }
	}
}
