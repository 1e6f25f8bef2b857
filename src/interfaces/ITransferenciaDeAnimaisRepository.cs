/*
 * Animal transfers: fetch one by id, save one or many, delete a set of ids, or delete every
 * transfer tied to one weighing/vaccination record id.
 */
using System.Collections.Generic;
using Domain.Pecuaria;

namespace Domain.interfaces
{
	public interface ITransferenciaDeAnimaisRepository
	{
		TransferenciaDeAnimaisBO ConsultaTransferencia( int idTransferencia );
		void SalvaTransferencia( TransferenciaDeAnimaisBO transferencia );
		void SalvaTransferencias( IEnumerable<TransferenciaDeAnimaisBO> transferencias );
		void ExcluiTransferencias( IEnumerable<int> idsTransferencias );
		void ExcluiTransferenciasRelacionadasAPesagemVacinacao( int idPesagemVacinacao );
	}
}
