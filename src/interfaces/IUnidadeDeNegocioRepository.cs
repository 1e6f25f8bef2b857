/*
 * Business units returned as DTOs: all of them, those whose ids are in a given List<int>, or one
 * by id.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
	public interface IUnidadeDeNegocioRepository
	{
		List<UnidadeDeNegocioDTO> ListaUnidades();
		List<UnidadeDeNegocioDTO> ListaUnidades( List<int> ids );
		UnidadeDeNegocioDTO Consulta( int idUnidade );
	}
}
