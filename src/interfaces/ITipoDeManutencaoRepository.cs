/*
 * Maintenance types: fetch by id, list all with no filter, save, and delete by id.
 */
using System.Collections.Generic;
using Domain.Frota;

namespace Domain.interfaces
{
	public interface ITipoDeManutencaoRepository
	{
		TipoDeManutencaoBO			Consulta	( int					idTipo );
		List<TipoDeManutencaoBO>	Lista		();
		void						Salva		( TipoDeManutencaoBO	tipo );
		void						Exclui		( int					idTipo );
	}
}
