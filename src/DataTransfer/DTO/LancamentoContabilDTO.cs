using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DataTransfer.DTO
{
	/// <summary>
	/// An accounting entry as the screens and services carry it: the header and its debit and credit lines.
	/// </summary>
	public class LancamentoContabilDTO
	{
		/// <summary>
		/// A new entry starts with an empty list of lines, ready for the caller to add to.
		/// </summary>
		public LancamentoContabilDTO()
		{
			Partidas = new BindingList<Partida>();
		}

		public int Id { get; set; }

		public byte[] TimeStamp { get; set; }

		public int IdEmpresa { get; set; }

		public string NomeDaEmpresa { get; set; }

		public int IdAnoAgricola { get; set; }

		/// <summary>
		/// The crop year the entry had when it was read, so a change of year can be checked against the year it leaves; 0 when none.
		/// </summary>
		public int IdAnoAgricolaOriginal { get; set; }

		public DateTime? DataReferencia { get; set; }

		public string Historico { get; set; }

		public string NumeroDocumento { get; set; }

		/// <summary>
		/// The kind of record that generated the entry, e.g. "NotaFiscalDeServicosReceita" or "ProvisaoDeJuros".
		/// </summary>
		public string Origem { get; set; }

		/// <summary>
		/// Id of the record that generated the entry.
		/// </summary>
		public int IdOrigem { get; set; }

		public decimal? Valor { get; set; }

		public BindingList<Partida> Partidas { get; set; }

		/// <summary>
		/// Appends the lines given, in their order, to the entry's lines (the same instances, not copies).
		/// </summary>
		public void AdicionaPartidas(IEnumerable<Partida> partidas)
		{
			if (partidas == null)
				return;

			if (Partidas == null)
				Partidas = new BindingList<Partida>();

			foreach (Partida partida in partidas)
			{
				Partidas.Add(partida);
			}
		}

		/// <summary>
		/// A debit or credit line of the entry: exactly one of ValorDebito and ValorCredito has a value.
		/// </summary>
		public class Partida
		{
			public int Id { get; set; }

			public byte[] TimeStamp { get; set; }

			public int IdContaContabil { get; set; }

			public int CodigoReduzidoDaContaContabil { get; set; }

			public string NomeDaContaContabil { get; set; }

			public int? IdCentroDeCustos { get; set; }

			public int? IdUnidadeDeNegocios { get; set; }

			/// <summary>
			/// Name of the business unit or cost centre of the line, as shown to the user.
			/// </summary>
			public string NomeDaUnidadeOuCentro { get; set; }

			public int? IdClienteFornecedor { get; set; }

			public bool ExigeCentroDeCustos { get; set; }

			public bool ExigeUnidadeDeNegocios { get; set; }

			public decimal? Quantidade { get; set; }

			public decimal? ValorDebito { get; set; }

			public decimal? ValorCredito { get; set; }

			/// <summary>
			/// What the line is tied to, e.g. "Item NF Fornecedor"; IdVinculo is that record's Id.
			/// </summary>
			public string TipoDeVinculo { get; set; }

			public int? IdVinculo { get; set; }

			/// <summary>
			/// A copy of the line with every field, Id and TimeStamp included; callers that want a new record clear those themselves.
			/// </summary>
			public Partida Clona()
			{
				return new Partida
				{
					Id = Id,
					TimeStamp = TimeStamp,
					IdContaContabil = IdContaContabil,
					CodigoReduzidoDaContaContabil = CodigoReduzidoDaContaContabil,
					NomeDaContaContabil = NomeDaContaContabil,
					IdCentroDeCustos = IdCentroDeCustos,
					IdUnidadeDeNegocios = IdUnidadeDeNegocios,
					NomeDaUnidadeOuCentro = NomeDaUnidadeOuCentro,
					IdClienteFornecedor = IdClienteFornecedor,
					ExigeCentroDeCustos = ExigeCentroDeCustos,
					ExigeUnidadeDeNegocios = ExigeUnidadeDeNegocios,
					Quantidade = Quantidade,
					ValorDebito = ValorDebito,
					ValorCredito = ValorCredito,
					TipoDeVinculo = TipoDeVinculo,
					IdVinculo = IdVinculo
				};
			}
		}
	}
}
