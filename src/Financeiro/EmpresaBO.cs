using System;
using Domain.bo;

namespace Domain.Financeiro
{
	/// <summary>
	/// A company of the group, loaded through IEmpresaRepository.
	/// </summary>
	public class EmpresaBO : BasicBO
	{
	}
}
