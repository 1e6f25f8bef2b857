/*
 * UnidadeDaFederacaoBO lookup by int id, declared next to a CriaPool step.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IUnidadeDaFederacaoRepository
    {
        void CriaPool();		
        UnidadeDaFederacaoBO			Consulta		( int	idUnidadeDaFederacao );
    }
}
