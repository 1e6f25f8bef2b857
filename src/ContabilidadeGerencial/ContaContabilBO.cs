using System;
using Domain.bo;

namespace Domain.ContabilidadeGerencial
{
	public class ContaContabilBO : BasicBO
	{
	}
}
