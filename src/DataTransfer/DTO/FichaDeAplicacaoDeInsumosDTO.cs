using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A record of inputs applied to fields.
	/// </summary>
	public class FichaDeAplicacaoDeInsumosDTO
	{
		public int Id { get; set; }

		public int IdAnoAgricola { get; set; }

		public DateTime DataDaAplicacao { get; set; }

		public List<Aplicacao> Aplicacoes { get; set; } = new List<Aplicacao>();

		/// <summary>
		/// An input applied to a field: the stock account it leaves and the cost account and centre
		/// it goes to.
		/// </summary>
		public class Aplicacao
		{
			public int IdEmpresa { get; set; }

			public int IdContaContabilEstoque { get; set; }

			public int? IdContaContabilCusto { get; set; }

			public int? IdCentroDeCusto { get; set; }

			public int? IdUnidadeDeNegocio { get; set; }

			public decimal QuantidadeTotal { get; set; }

			public decimal Valor { get; set; }
		}
	}
}
