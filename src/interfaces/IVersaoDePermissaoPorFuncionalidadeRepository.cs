/*
 * Permission versions: fetch the latest or one by id, insert a new version, and delete by id; no
 * update method is declared.
 */
using Domain.Administracao;

namespace Domain.interfaces
{
	public interface IVersaoDePermissaoPorFuncionalidadeRepository
	{
		VersaoDePermissaoPorFuncionalidadeBO	ConsultaUltimaVersao	();
		VersaoDePermissaoPorFuncionalidadeBO	ConsultaVersao			( int idVersao          );
		void IncluiVersao							( VersaoDePermissaoPorFuncionalidadeBO versao);
		void ExcluiVersao							( int idVersao          );
	}
}
