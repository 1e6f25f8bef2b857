using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A feed consumption: a quantity of a stock item used at a cost center on a date.
	/// </summary>
	public class ConsumoDeRacaoDTO
	{
		public int Id { get; set; }

		public DateTime DataDeReferencia { get; set; }

		public int IdAnoAgricola { get; set; }

		public int IdItemDeEstoque { get; set; }

		public string NomeDoItemDeEstoque { get; set; }

		public int IdLocalDeArmazenagem { get; set; }

		public int IdCentroDeCusto { get; set; }

		public string NomeDoCentroDeCusto { get; set; }

		public decimal Quantidade { get; set; }
	}
}
