/*
 * Account-to-account transfers: fetch, save and delete by id. AlteraData takes only an id and a
 * new DateTime rather than a whole BO.
 */
using System;
using Domain.Financeiro;

namespace Domain.interfaces
{
	public interface ITransferenciaEntreContasRepository
	{
		TransferenciaEntreContasBO			Consulta			( int					idTransferencia			);
		void								SalvaTransferencia	( TransferenciaEntreContasBO transferencia		);
		void								ExcluiTransferencia	( int					idTransferencia			);
		void								AlteraData			( int					idTransferencia	,	DateTime	data	);
	}
}
