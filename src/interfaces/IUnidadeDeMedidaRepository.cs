/*
 * Units of measure are served by a repository with a list, lookups by id or abbreviation, save and
 * delete, plus a cache reached through its Cache property. The cache exposes units both as a list
 * and as a dictionary keyed by int id, and has its own Inclui, Altera and Exclui.
 */
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.interfaces
{
	public interface IUnidadeDeMedidaCache
	{
		List<UnidadeDeMedidaBO>				Unidades							{ get; }
		Dictionary<int,UnidadeDeMedidaBO>	UnidadesPorId						{ get; }
										
		void								Inclui								( UnidadeDeMedidaBO unidade );
		void								Altera								( UnidadeDeMedidaBO unidade );
		void								Exclui								( int				idUnidade );
	}

	/// <summary>
	/// Offers two Consulta overloads, by int id and by string abbreviation.
	/// </summary>
	public interface IUnidadeDeMedidaRepository
	{
		IUnidadeDeMedidaCache				Cache								{ get; }

		List<UnidadeDeMedidaBO>				Lista								();
		UnidadeDeMedidaBO					Consulta							( int		idUnidade	);
		UnidadeDeMedidaBO					Consulta							( string	abreviatura	);
		void								Salva								( UnidadeDeMedidaBO unidade );
		void								Exclui								( int		idUnidade	);
	}
}
