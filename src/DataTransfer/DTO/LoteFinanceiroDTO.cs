using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A batch of cash movements.
	/// </summary>
	public class LoteFinanceiroDTO
	{
		/// <summary>
		/// A cash movement of the batch; Natureza is "ENTRADA" or "SAIDA".
		/// </summary>
		public class Lancamento
		{
			public int Id { get; set; }

			public DateTime Data { get; set; }

			public string Descricao { get; set; }

			public int IdAnoAgricola { get; set; }

			public string NumeroDoDocumento { get; set; }

			public string Natureza { get; set; }

			public decimal Valor { get; set; }

			public List<PartidaContabil> PartidasContabeis { get; set; } = new List<PartidaContabil>();

			/// <summary>
			/// How part of the movement is classified.
			/// </summary>
			public class PartidaContabil
			{
				public int IdContaContabil { get; set; }

				public int? IdCentroDeCustos { get; set; }

				public int? IdUnidadeDeNegocios { get; set; }

				public int? IdContrato { get; set; }

				public decimal Valor { get; set; }
			}
		}
	}
}
