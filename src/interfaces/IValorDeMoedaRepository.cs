/*
 * Currency values: fetch by value id, the latest for a currency, or the one for a currency on a
 * date; save, and delete by value id.
 */
using System;
using Domain.Financeiro;

namespace Domain.interfaces
{
	public interface IValorDeMoedaRepository
	{
		ValorDeMoedaBO	ConsultaValor			( int id );
		ValorDeMoedaBO	ConsultaUltimoValor		( int idMoeda			);
		ValorDeMoedaBO	ConsultaValor			( int idMoeda , DateTime data	);
		void			SalvaValor				( ValorDeMoedaBO valorDeMoeda );
		void			ExcluiValor				( int id );
	}
}
