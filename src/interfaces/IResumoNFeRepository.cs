/*
 * NFe summaries: batch list and single lookup by int id, save for one summary, and a separate bulk
 * insert for many.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
	public interface IResumoNFeRepository
	{
		List<ResumoNFeBO>	ListaResumos		( IEnumerable<int> ids );

		ResumoNFeBO			ConsultaResumo		( int id );

		void				SalvaResumo			( ResumoNFeBO resumo );

		void				IncluiResumos		( IEnumerable<ResumoNFeBO> resumos );
	}
}
