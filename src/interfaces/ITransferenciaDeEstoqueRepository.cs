/*
 * Stock transfer store with fetch, save and delete; fetch and delete take the int transfer id.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
	public interface ITransferenciaDeEstoqueRepository
	{
		TransferenciaDeEstoqueBO	Consulta			( int					idTransferencia             );
		void						Salva				( TransferenciaDeEstoqueBO transferencia            );
		void						Exclui				( int					idTransferencia             );
	}
}
