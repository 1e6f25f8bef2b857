using System;
using Domain.bo;

namespace Domain.Estoques
{
	public class ItemDeEstoqueBO : BasicBO
	{
	}
}
