using System;
using Domain.bo;

namespace Domain.Estoques
{
	public class LocalDeArmazenagemBO : BasicBO
	{
	}
}
