/*
 * VeiculoBO store with list-all, fetch by id, save, and delete by id.
 */
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
	public interface IVeiculoRepository
	{
		List<VeiculoBO> ListaVeiculos();
		VeiculoBO ConsultaVeiculo( int idVeiculo );
		void SalvaVeiculo( VeiculoBO veiculo );
		void ExcluiVeiculo( int idVeiculo );
	}
}
