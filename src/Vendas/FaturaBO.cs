using System;
using Domain.bo;

namespace Domain.Vendas
{
	public class FaturaBO : BasicBO
	{
		public class Item
		{
		}
	}
}
