using System;
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for the stock items.
	/// </summary>
	public interface IItemDeEstoqueRepository
	{
		ItemDeEstoqueBO Consulta(int idItemDeEstoque);
	}
}
