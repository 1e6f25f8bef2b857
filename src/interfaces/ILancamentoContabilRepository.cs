using System;
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for the accounting entries.
	/// </summary>
	public interface ILancamentoContabilRepository
	{
		/// <summary>
		/// The entry of the given origin and record; null when there is none.
		/// </summary>
		LancamentoContabilBO Consulta(string origem, int idOrigem);

		List<LancamentoContabilBO> ListaLancamentosDeContaAReceberVinculadasANotasFiscaisDeServicos(int? idFatura);

		List<LancamentoContabilBO> ListaLancamentosDeContaAReceberVinculadasARecibosDeServicos(int? idFatura);

		List<LancamentoContabilBO> ListaLancamentosDeNotaDeDebito(int? idFatura);
	}
}
