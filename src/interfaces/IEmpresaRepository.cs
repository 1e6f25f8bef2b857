using System;
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for the companies.
	/// </summary>
	public interface IEmpresaRepository
	{
		EmpresaBO Consulta(int idEmpresa);
	}
}
