using System;
using Domain.bo;

namespace Domain.Caldanor
{
	public class OrdemDeServicoCaldanorBO : BasicBO
	{
		public class Orcamento
		{
		}
	}
}
