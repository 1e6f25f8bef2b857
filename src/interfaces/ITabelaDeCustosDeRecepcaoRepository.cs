/*
 * Lookup-only contract returning a TabelaDeCustosDeRecepcaoBO for an int table id.
 */
using Domain.Graos;

namespace Domain.interfaces
{
	public interface ITabelaDeCustosDeRecepcaoRepository
	{
		TabelaDeCustosDeRecepcaoBO Consulta( int idTabela );
	}
}
