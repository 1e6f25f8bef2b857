/*
 * Recorded transactions keyed by screen, transaction name and origin id, listed per screen for
 * many origins, plus the latest transaction's id.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
	public interface ITransacaoRealizadaRepository
	{
		TransacaoRealizadaBO Consulta ( string tela , string transacao , int idOrigem );

		List<TransacaoRealizadaBO> Lista ( string tela , IEnumerable<int> idsOrigens );

		int ConsultaIdDaUltimaTransacao ();
	}
}
