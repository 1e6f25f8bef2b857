using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using Domain.bo;

namespace Domain.ContabilidadeGerencial
{
	/// <summary>
	/// An accounting entry: a header (date, history, crop year, company, origin, value) and its
	/// debit and credit lines. A balanced entry has its debits and its credits each adding up to
	/// Valor.
	/// </summary>
	public class LancamentoContabilBO : BasicBO
	{
		private DateTime? dataReferencia;

		public DateTime? DataReferencia
		{
			get { return dataReferencia; }
			set
			{
				if (dataReferencia == value)
					return;

				dataReferencia = value;
				OnPropertyChanged(nameof(DataReferencia));
			}
		}

		private string historico;

		public string Historico
		{
			get { return historico; }
			set
			{
				if (historico == value)
					return;

				historico = value;
				OnPropertyChanged(nameof(Historico));
			}
		}

		private int idAnoAgricola;

		public int IdAnoAgricola
		{
			get { return idAnoAgricola; }
			set
			{
				if (idAnoAgricola == value)
					return;

				idAnoAgricola = value;
				OnPropertyChanged(nameof(IdAnoAgricola));
			}
		}

		private int idEmpresa;

		public int IdEmpresa
		{
			get { return idEmpresa; }
			set
			{
				if (idEmpresa == value)
					return;

				idEmpresa = value;
				OnPropertyChanged(nameof(IdEmpresa));
			}
		}

		private int? idOrigem;

		public int? IdOrigem
		{
			get { return idOrigem; }
			set
			{
				if (idOrigem == value)
					return;

				idOrigem = value;
				OnPropertyChanged(nameof(IdOrigem));
			}
		}

		private string origem;

		public string Origem
		{
			get { return origem; }
			set
			{
				if (origem == value)
					return;

				origem = value;
				OnPropertyChanged(nameof(Origem));
			}
		}

		private string numeroDocumento;

		public string NumeroDocumento
		{
			get { return numeroDocumento; }
			set
			{
				if (numeroDocumento == value)
					return;

				numeroDocumento = value;
				OnPropertyChanged(nameof(NumeroDocumento));
			}
		}

		private decimal? valor;

		public decimal? Valor
		{
			get { return valor; }
			set
			{
				if (valor == value)
					return;

				valor = value;
				OnPropertyChanged(nameof(Valor));
			}
		}

		private bool isTransferenciaDeSaldo;

		public bool IsTransferenciaDeSaldo
		{
			get { return isTransferenciaDeSaldo; }
			set
			{
				if (isTransferenciaDeSaldo == value)
					return;

				isTransferenciaDeSaldo = value;
				OnPropertyChanged(nameof(IsTransferenciaDeSaldo));
			}
		}

		private readonly List<Partida> partidas = new List<Partida>();

		/// <summary>
		/// The lines of the entry, in the order they were added.
		/// </summary>
		public List<Partida> Partidas
		{
			get { return partidas; }
		}

		/// <summary>
		/// The lines that have a ValorDebito.
		/// </summary>
		public List<Partida> Debitos
		{
			get { return partidas.Where(p => p.ValorDebito.HasValue).ToList(); }
		}

		/// <summary>
		/// Adds the line itself (not a copy), so later changes to it show in the entry.
		/// </summary>
		public void AdicionaPartida(Partida partida)
		{
			if (partida == null)
				throw new ArgumentNullException(nameof(partida));

			partidas.Add(partida);
			OnPropertyChanged(nameof(Partidas));
		}

		public void AdicionaPartidas(IEnumerable<Partida> novasPartidas)
		{
			if (novasPartidas == null)
				return;

			// A snapshot, so an entry can take in its own lines without changing the list being read.
			foreach (var partida in novasPartidas.ToList())
			{
				AdicionaPartida(partida);
			}
		}

		/// <summary>
		/// Brings the debit lines among the given ones to a total of valor: the difference (the
		/// rounding cents, or a share that was dropped) goes to the last of them. Lines without a
		/// ValorDebito are left alone.
		/// </summary>
		public void AjustaDebitos(IEnumerable<Partida> linhas, decimal valor)
		{
			if (linhas == null)
				return;

			var debitos = linhas.Where(p => p.ValorDebito.HasValue).ToList();

			if (!debitos.Any())
				return;

			var diferenca = valor - debitos.Sum(p => p.ValorDebito.Value);

			if (diferenca == 0)
				return;

			var ultima = debitos.Last();
			ultima.ValorDebito = ultima.ValorDebito.Value + diferenca;
		}

		/// <summary>
		/// The same as AjustaDebitos for the credit lines among the given ones.
		/// </summary>
		public void AjustaCreditos(IEnumerable<Partida> linhas, decimal valor)
		{
			if (linhas == null)
				return;

			var creditos = linhas.Where(p => p.ValorCredito.HasValue).ToList();

			if (!creditos.Any())
				return;

			var diferenca = valor - creditos.Sum(p => p.ValorCredito.Value);

			if (diferenca == 0)
				return;

			var ultima = creditos.Last();
			ultima.ValorCredito = ultima.ValorCredito.Value + diferenca;
		}

		/// <summary>
		/// Brings the entry's own debit lines to a total of valor.
		/// </summary>
		public void AjustaDebitos(decimal valor)
		{
			AjustaDebitos(partidas, valor);
		}

		/// <summary>
		/// Brings the entry's own credit lines to a total of valor.
		/// </summary>
		public void AjustaCreditos(decimal valor)
		{
			AjustaCreditos(partidas, valor);
		}

		/// <summary>
		/// Merges the lines on the same side with the same account, cost centre, business unit and
		/// client or supplier into one line carrying their sum, and orders the lines debits first,
		/// then credits, each side in the order it was first seen. This is the rule
		/// LancamentoContabilFacilities.ConsolidaPartidas applies to the DTO: each merged line is a
		/// copy of the first line of its group with Id and TimeStamp cleared, so the lines this
		/// entry took from others are not changed.
		/// </summary>
		public void ConsolidaPartidas()
		{
			var consolidadas = new List<Partida>();

			foreach (var partida in partidas)
			{
				var partidaConsolidada = consolidadas.FirstOrDefault(
					p =>
						((!p.ValorDebito.HasValue && !partida.ValorDebito.HasValue)
						 ||
						 (!p.ValorCredito.HasValue && !partida.ValorCredito.HasValue))
						&&
						(p.IdContaContabil == partida.IdContaContabil &&
						 p.IdCentroDeCustos == partida.IdCentroDeCustos &&
						 p.IdUnidadeDeNegocios == partida.IdUnidadeDeNegocios &&
						 p.IdClienteFornecedor == partida.IdClienteFornecedor));

				if (partidaConsolidada == null)
				{
					partidaConsolidada = Copia(partida);
					partidaConsolidada.Id = 0;
					partidaConsolidada.TimeStamp = null;
					consolidadas.Add(partidaConsolidada);
				}
				else if (partidaConsolidada.ValorDebito != null)
				{
					partidaConsolidada.ValorDebito += partida.ValorDebito;
				}
				else
				{
					partidaConsolidada.ValorCredito += partida.ValorCredito;
				}
			}

			var debitos = consolidadas.Where(p => p.ValorDebito != null).ToList();
			var creditos = consolidadas.Where(p => p.ValorCredito != null).ToList();

			partidas.Clear();
			partidas.AddRange(debitos);
			partidas.AddRange(creditos);
			OnPropertyChanged(nameof(Partidas));
		}

		/// <summary>
		/// Throws an Exception listing the problems when the debits or the credits do not add up
		/// to Valor, or when a line has no account.
		/// </summary>
		public void Valida()
		{
			var mensagem = new StringBuilder();
			var valor = Valor.GetValueOrDefault();
			var totalDosDebitos = partidas.Where(p => p.ValorDebito.HasValue).Sum(p => p.ValorDebito.Value);
			var totalDosCreditos = partidas.Where(p => p.ValorCredito.HasValue).Sum(p => p.ValorCredito.Value);

			if (totalDosDebitos != valor)
				mensagem.AppendLine(string.Format("O total dos débitos ({0:#,##0.00}) difere do valor do lançamento ({1:#,##0.00})!", totalDosDebitos, valor));

			if (totalDosCreditos != valor)
				mensagem.AppendLine(string.Format("O total dos créditos ({0:#,##0.00}) difere do valor do lançamento ({1:#,##0.00})!", totalDosCreditos, valor));

			if (partidas.Any(p => p.IdContaContabil <= 0))
				mensagem.AppendLine("Há partida sem conta contábil!");

			if (mensagem.Length > 0)
				throw new Exception(mensagem.ToString().TrimEnd());
		}

		/// <summary>
		/// Copies the header (Id and TimeStamp included) and the lines of a template; the lines
		/// replace the ones the entry had.
		/// </summary>
		public void Atualiza(LancamentoContabilDTO modelo)
		{
			if (modelo == null)
				throw new ArgumentNullException(nameof(modelo));

			Id = modelo.Id;
			TimeStamp = modelo.TimeStamp;
			DataReferencia = modelo.DataReferencia;
			Historico = modelo.Historico;
			IdAnoAgricola = modelo.IdAnoAgricola;
			IdEmpresa = modelo.IdEmpresa;
			IdOrigem = modelo.IdOrigem;
			Origem = modelo.Origem;
			NumeroDocumento = modelo.NumeroDocumento;
			Valor = modelo.Valor;

			partidas.Clear();

			if (modelo.Partidas != null)
			{
				foreach (var linha in modelo.Partidas)
				{
					partidas.Add(new Partida
					{
						Id = linha.Id,
						TimeStamp = linha.TimeStamp,
						IdContaContabil = linha.IdContaContabil,
						IdCentroDeCustos = linha.IdCentroDeCustos,
						IdUnidadeDeNegocios = linha.IdUnidadeDeNegocios,
						IdClienteFornecedor = linha.IdClienteFornecedor,
						IdVinculo = linha.IdVinculo,
						TipoDeVinculo = linha.TipoDeVinculo,
						Quantidade = linha.Quantidade,
						ValorDebito = linha.ValorDebito,
						ValorCredito = linha.ValorCredito
					});
				}
			}

			OnPropertyChanged(nameof(Partidas));
		}

		/// <summary>
		/// A new line with the values of the given one, Id and TimeStamp included.
		/// </summary>
		private static Partida Copia(Partida partida)
		{
			return new Partida
			{
				Id = partida.Id,
				TimeStamp = partida.TimeStamp,
				IdLancamento = partida.IdLancamento,
				IdContaContabil = partida.IdContaContabil,
				IdCentroDeCustos = partida.IdCentroDeCustos,
				IdUnidadeDeNegocios = partida.IdUnidadeDeNegocios,
				IdClienteFornecedor = partida.IdClienteFornecedor,
				IdVinculo = partida.IdVinculo,
				TipoDeVinculo = partida.TipoDeVinculo,
				Historico = partida.Historico,
				Quantidade = partida.Quantidade,
				ValorDebito = partida.ValorDebito,
				ValorCredito = partida.ValorCredito,
				IsPrevisao = partida.IsPrevisao
			};
		}

		/// <summary>
		/// A debit or credit line of the entry.
		/// </summary>
		public class Partida : BusinessObjectBase
		{
			private int id;

			public int Id
			{
				get { return id; }
				set
				{
					if (id == value)
						return;

					id = value;
					OnPropertyChanged(nameof(Id));
				}
			}

			private byte[] timeStamp;

			public byte[] TimeStamp
			{
				get { return timeStamp; }
				set
				{
					if (Equals(timeStamp, value))
						return;

					timeStamp = value;
					OnPropertyChanged(nameof(TimeStamp));
				}
			}

			private int idLancamento;

			public int IdLancamento
			{
				get { return idLancamento; }
				set
				{
					if (idLancamento == value)
						return;

					idLancamento = value;
					OnPropertyChanged(nameof(IdLancamento));
				}
			}

			private int idContaContabil;

			public int IdContaContabil
			{
				get { return idContaContabil; }
				set
				{
					if (idContaContabil == value)
						return;

					idContaContabil = value;
					OnPropertyChanged(nameof(IdContaContabil));
				}
			}

			private int? idCentroDeCustos;

			public int? IdCentroDeCustos
			{
				get { return idCentroDeCustos; }
				set
				{
					if (idCentroDeCustos == value)
						return;

					idCentroDeCustos = value;
					OnPropertyChanged(nameof(IdCentroDeCustos));
				}
			}

			private int? idUnidadeDeNegocios;

			public int? IdUnidadeDeNegocios
			{
				get { return idUnidadeDeNegocios; }
				set
				{
					if (idUnidadeDeNegocios == value)
						return;

					idUnidadeDeNegocios = value;
					OnPropertyChanged(nameof(IdUnidadeDeNegocios));
				}
			}

			private int? idClienteFornecedor;

			public int? IdClienteFornecedor
			{
				get { return idClienteFornecedor; }
				set
				{
					if (idClienteFornecedor == value)
						return;

					idClienteFornecedor = value;
					OnPropertyChanged(nameof(IdClienteFornecedor));
				}
			}

			private int? idVinculo;

			public int? IdVinculo
			{
				get { return idVinculo; }
				set
				{
					if (idVinculo == value)
						return;

					idVinculo = value;
					OnPropertyChanged(nameof(IdVinculo));
				}
			}

			private string tipoDeVinculo;

			public string TipoDeVinculo
			{
				get { return tipoDeVinculo; }
				set
				{
					if (tipoDeVinculo == value)
						return;

					tipoDeVinculo = value;
					OnPropertyChanged(nameof(TipoDeVinculo));
				}
			}

			private string historico;

			public string Historico
			{
				get { return historico; }
				set
				{
					if (historico == value)
						return;

					historico = value;
					OnPropertyChanged(nameof(Historico));
				}
			}

			private decimal? quantidade;

			public decimal? Quantidade
			{
				get { return quantidade; }
				set
				{
					if (quantidade == value)
						return;

					quantidade = value;
					OnPropertyChanged(nameof(Quantidade));
				}
			}

			private decimal? valorDebito;

			public decimal? ValorDebito
			{
				get { return valorDebito; }
				set
				{
					if (valorDebito == value)
						return;

					valorDebito = value;
					OnPropertyChanged(nameof(ValorDebito));
				}
			}

			private decimal? valorCredito;

			public decimal? ValorCredito
			{
				get { return valorCredito; }
				set
				{
					if (valorCredito == value)
						return;

					valorCredito = value;
					OnPropertyChanged(nameof(ValorCredito));
				}
			}

			private bool isPrevisao;

			public bool IsPrevisao
			{
				get { return isPrevisao; }
				set
				{
					if (isPrevisao == value)
						return;

					isPrevisao = value;
					OnPropertyChanged(nameof(IsPrevisao));
				}
			}
		}
	}
}
