using System;
using Domain.bo;

namespace Domain.Administracao
{
	/// <summary>
	/// The association of a profile with a feature: its presence is what grants the permission.
	/// </summary>
	public class PermissaoPorFuncionalidadeBO : BasicBO
	{
	}
}
