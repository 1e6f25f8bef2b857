/*
 * Per checking account, the lowest and highest cheque numbers as ints, plus saving a
 * SequenciaDeChequesBO.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
	public interface ISequenciaDeChequesRepository
	{
		int		MenorNumeroDeChequeDaConta	( int idContaCorrente );
		int		MaiorNumeroDeChequeDaConta	( int idContaCorrente );
		void	Salva						( SequenciaDeChequesBO	sequencia );
	}
}
