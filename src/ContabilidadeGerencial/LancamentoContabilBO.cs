using System;
using Domain.bo;

namespace Domain.ContabilidadeGerencial
{
	public class LancamentoContabilBO : BasicBO
	{
		public class Partida
		{
		}
	}
}
