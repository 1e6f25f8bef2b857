/*
 * Fetches and saves a RomaneioDeEntradaBO by int id; no delete is declared.
 */
using Domain.Graos;

namespace Domain.interfaces
{
	public interface IRomaneioDeEntradaRepository
	{
		RomaneioDeEntradaBO	ConsultaRomaneio	( int idRomaneio );
		void				SalvaRomaneio		( RomaneioDeEntradaBO romaneio );
	}
}
