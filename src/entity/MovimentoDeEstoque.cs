using System;
using System.Collections.Generic;

namespace Domain.entity
{
	/// <summary>
	/// A stock movement with the accounting lines it carries; Natureza is "ENTRADA" or "SAIDA", and
	/// the counterpart account balances the lines.
	/// </summary>
	public class MovimentoDeEstoque
	{
		public int Id { get; set; }

		public int IdEmpresa { get; set; }

		public int IdAnoAgricola { get; set; }

		public DateTime? DataReferencia { get; set; }

		public string Historico { get; set; }

		public string NumeroDocumento { get; set; }

		public string Natureza { get; set; }

		public decimal Valor { get; set; }

		public int? IdContaContabilContraPartida { get; set; }

		public List<Partida> Partidas { get; set; } = new List<Partida>();

		/// <summary>
		/// An accounting line stored with the movement; Natureza is "DEBITO" or "CREDITO".
		/// </summary>
		public class Partida
		{
			public int Id { get; set; }

			public byte[] TimeStamp { get; set; }

			public int IdLancamento { get; set; }

			public int IdContaContabil { get; set; }

			public int? IdCentroDeCusto { get; set; }

			public int? IdClienteFornecedor { get; set; }

			public int? IdVinculo { get; set; }

			public string TipoDeVinculo { get; set; }

			public string Historico { get; set; }

			public decimal? Quantidade { get; set; }

			public bool IsPrevisao { get; set; }

			public string Natureza { get; set; }

			public decimal Valor { get; set; }
		}
	}
}
