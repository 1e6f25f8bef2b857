using System;
using Domain.bo;

namespace Domain.Estoques
{
	public class MovimentoDeEstoqueBO : BasicBO
	{
	}
}
