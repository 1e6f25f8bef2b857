/*
 * ServicoISSBO lookup by int id, declared next to a CriaPool step.
 */
using Domain.Servicos;

namespace Domain.interfaces
{
	public interface IServicoISSRepository
	{
		void						CriaPool ();
		ServicoISSBO	Consulta( int idServico );
	}
}
