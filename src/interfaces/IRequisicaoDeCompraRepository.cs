/*
 * Purchase requisition store: list by a set of ids or by those related to an OrdemDeCompraBO,
 * fetch one by int id, save, and delete by id.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
	public interface IRequisicaoDeCompraRepository
	{
		List<RequisicaoDeCompraBO>	ListaRequisicoes( IEnumerable<int> idsRequisicoes );

		List<RequisicaoDeCompraBO>	ListaRequisicoesRelacionadas( OrdemDeCompraBO ordem );

		RequisicaoDeCompraBO		ConsultaRequisicao( int idRequisicao );

		void						SalvaRequisicao( RequisicaoDeCompraBO requisicao );

		void						ExcluiRequisicao( int idRequisicao );
	}
}
