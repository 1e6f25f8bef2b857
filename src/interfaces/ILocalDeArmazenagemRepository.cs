/*
 * Store contract with a single lookup of a storage location by id.
 */
using System;
using Domain.Estoques;

namespace Domain.interfaces
{
	public interface ILocalDeArmazenagemRepository
	{
		LocalDeArmazenagemBO Consulta(int idLocalDeArmazenagem);
	}
}
