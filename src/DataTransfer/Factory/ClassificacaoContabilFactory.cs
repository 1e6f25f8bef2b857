using System;
using System.Collections.Generic;
using System.Linq;

using DataTransfer.DTO;

namespace DataTransfer.Factory
{
	/// <summary>
	/// Builds accounting classifications, either empty (a value without an account) or from the
	/// debit lines of an accounting entry.
	/// </summary>
	public class ClassificacaoContabilFactory
	{
		/// <summary>
		/// A classification of the company with one line of the given value and no account, cost
		/// centre or business unit yet.
		/// </summary>
		public ClassificacaoContabilDTO CriaClassificacao(int idEmpresa, decimal valor)
		{
			ClassificacaoContabilDTO classificacao = new ClassificacaoContabilDTO { IdEmpresa = idEmpresa };
			classificacao.Itens.Add(new ClassificacaoContabilDTO.Item { Valor = valor });
			return classificacao;
		}

		/// <summary>
		/// One classification line for each debit line, with its account, cost centre, business
		/// unit and debit value. Credit lines are left out.
		/// </summary>
		public ClassificacaoContabilDTO Cria(int idEmpresa, IEnumerable<LancamentoContabilDTO.Partida> partidas)
		{
			ClassificacaoContabilDTO classificacao = new ClassificacaoContabilDTO { IdEmpresa = idEmpresa };
			if (partidas == null) return classificacao;
			foreach (LancamentoContabilDTO.Partida partida in partidas.Where(p => p.ValorDebito.HasValue))
			{
				classificacao.Itens.Add(CriaItem(partida, partida.ValorDebito.Value));
			}
			return classificacao;
		}

		/// <summary>
		/// A classification with one line for the debit line given.
		/// </summary>
		public ClassificacaoContabilDTO Cria(int idEmpresa, LancamentoContabilDTO.Partida partida)
		{
			return Cria(idEmpresa, partida, partida.ValorDebito.GetValueOrDefault());
		}

		/// <summary>
		/// A classification with one line on the account, cost centre and business unit of the
		/// line given, but for <paramref name="valor"/> instead of the line's own value (used to
		/// split one debit line among several items).
		/// </summary>
		public ClassificacaoContabilDTO Cria(int idEmpresa, LancamentoContabilDTO.Partida partida, decimal valor)
		{
			ClassificacaoContabilDTO classificacao = new ClassificacaoContabilDTO { IdEmpresa = idEmpresa };
			classificacao.Itens.Add(CriaItem(partida, valor));
			return classificacao;
		}

		private ClassificacaoContabilDTO.Item CriaItem(LancamentoContabilDTO.Partida partida, decimal valor)
		{
			return new ClassificacaoContabilDTO.Item
			{
				IdContaContabil = partida.IdContaContabil,
				IdCentroDeCusto = partida.IdCentroDeCustos,
				IdUnidadeDeNegocio = partida.IdUnidadeDeNegocios,
				Valor = valor
			};
		}
	}
}
