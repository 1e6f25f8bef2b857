/*
 * Lookup-only contract returning a VariedadeBO for an int id.
 */
using Domain.PlanejamentoAgricola;

namespace Domain.interfaces
{
	public interface IVariedadeRepository
	{
		VariedadeBO ConsultaVariedade( int idVariedade );
	}
}
