using System;
using Infra.Type;

namespace Domain.entity
{
	/// <summary>
	/// Tax line of an invoice: rates copied from the registered tax, and the bases and values the
	/// calculator fills. The line with IsTotal set holds the sum of the withheld values.
	/// </summary>
	public class ImpostoSobreNotaFiscal
	{
		public int IdImposto { get; set; }

		public string NomeDoImposto { get; set; }

		public string TipoDeNota { get; set; }

		public bool IsTotal { get; set; }

		public State State { get; set; }

		public decimal Aliquota { get; set; }

		public decimal PercentagemRetencao { get; set; }

		public decimal ValorMinimoRetencao { get; set; }

		public decimal AliquotaFormacaoDePreco { get; set; }

		public decimal BaseDeCalculoDaRetencao { get; set; }

		public decimal BaseDeCalculoDoImposto { get; set; }

		public decimal ValorRetido { get; set; }

		public decimal ValorDevido { get; set; }

		public decimal ValorFormacaoDePreco { get; set; }
	}
}
