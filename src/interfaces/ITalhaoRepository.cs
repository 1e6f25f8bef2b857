/*
 * Lookup-only contract returning a TalhaoBO for an int id.
 */
using Domain.PlanejamentoAgricola;

namespace Domain.interfaces
{
	public interface ITalhaoRepository
	{
		TalhaoBO ConsultaTalhao( int idTalhao );
	}
}
