/*
 * Stock balance queries keyed by storage location and item, with a lot number for single lookups,
 * given either as current values or as of a date. Single lookups return one SaldoDeEstoqueBO.
 * Batch lookups take one location with item ids, several locations with item ids, or a culture
 * with a reference date and location ids. Valida takes one movement, a sequence of BOs or a
 * sequence of DTOs, and returns nothing.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Estoques;

namespace Domain.interfaces
{
	public interface ISaldoDeEstoqueRepository
	{
		SaldoDeEstoqueBO												ConsultaSaldoAtual						( int idLocal , int idItem , string					numeroDoLote                                  );
		SaldoDeEstoqueBO												ConsultaSaldo							( int idLocal , int idItem , string					numeroDoLote	,	DateTime dataReferencia );
		List<SaldoDeEstoqueDTO>											ListaSaldosAtuaisDoLocal				( int idLocal , IEnumerable<int>	idsItens                                                  );
		/// <summary>
		/// The only overload that returns a dictionary, keyed by SaldoDeEstoqueDTO.ChaveLocalItem
		/// and built from sets of locations and items.
		/// </summary>
		Dictionary<SaldoDeEstoqueDTO.ChaveLocalItem,SaldoDeEstoqueDTO>	ListaSaldosAtuais						( IEnumerable<int> idsLocais	,	IEnumerable<int>	idsItens						 );		
		/// <summary>
		/// Takes the same parameters as ListaSaldosAtuaisDoLocal but returns BOs. C# cannot
		/// overload on return type alone, so the DTO variant needs its own name.
		/// </summary>
		List<SaldoDeEstoqueBO>											ListaSaldosAtuais						( int idLocal , IEnumerable<int>	idsItens                                                  );
		List<SaldoDeEstoqueBO>											ListaSaldos								( int idLocal , IEnumerable<int>	idsItens , DateTime data                              );
		List<SaldoDeEstoqueBO>											ListaSaldosDaCultura					( int idCultura , DateTime dataReferencia , IEnumerable<int> idsLocaisDeArmazenagem);
		void															Valida									( IEnumerable<MovimentoDeEstoqueBO> movimentos											  );
		void															Valida									( IEnumerable<MovimentoDeEstoqueDTO> movimentos                                           );
		void															Valida									( MovimentoDeEstoqueBO movimento															  );
	}
}
