using System;
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for the invoices.
	/// </summary>
	public interface IFaturaRepository
	{
		FaturaBO ConsultaFatura(int idFatura);
	}
}
