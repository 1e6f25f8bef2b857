using System;
using Domain.bo;

namespace Domain.Estoques
{
	public class GrupoDeEstoqueBO : BasicBO
	{
	}
}
