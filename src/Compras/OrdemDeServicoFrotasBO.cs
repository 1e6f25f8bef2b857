using System;
using Domain.bo;

namespace Domain.Compras
{
	public class OrdemDeServicoFrotasBO : BasicBO
	{
		public class Orcamento
		{
		}
	}
}
