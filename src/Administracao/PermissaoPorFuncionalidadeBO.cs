using System;
using Domain.bo;

namespace Domain.Administracao
{
	public class PermissaoPorFuncionalidadeBO : BasicBO
	{
	}
}
