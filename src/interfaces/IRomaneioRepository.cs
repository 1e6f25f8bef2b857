/*
 * Two list-only queries over RomaneioBO: by a set of ids, or those matching the documents carried
 * in a DocumentosDeRomaneioDTO.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Graos;

namespace Domain.interfaces
{
	public interface IRomaneioRepository
	{
		List<RomaneioBO> Lista( IEnumerable<int> idsRomaneios );

		List<RomaneioBO> ListaRomaneiosCoincidentes( DocumentosDeRomaneioDTO documentosDeRomaneio );
	}
}
