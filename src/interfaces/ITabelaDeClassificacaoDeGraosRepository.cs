/*
 * Grain classification tables: fetch and delete by the table's int id, and save of a whole table.
 */
using Domain.Graos;

namespace Domain.interfaces
{
	public interface ITabelaDeClassificacaoDeGraosRepository
	{
		TabelaDeClassificacaoDeGraosBO	ConsultaTabela	( int idTabela );
		void							SalvaTabela		( TabelaDeClassificacaoDeGraosBO tabela );
		void							ExcluiTabela	( int idTabela );
	}
}
