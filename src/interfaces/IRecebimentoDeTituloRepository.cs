using System;
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for the receipts of receivable titles.
	/// </summary>
	public interface IRecebimentoDeTituloRepository
	{
		List<RecebimentoDeTituloBO> ListaRecebimentosDoTitulo(int idContaAReceber);
	}
}
