using System;
using Domain.bo;

namespace Domain.Financeiro
{
	public class PagamentoDeTitulosBO : BasicBO
	{
		public class ClassificacaoContabil
		{
		}
	}
}
