using System;
using Domain.bo;

namespace Domain.Compras
{
	public class OrdemDeCompraBO : BasicBO
	{
		public class Item
		{
		}

		public class Parcela
		{
		}
	}
}
