using System;

namespace Domain.Caldanor
{
	public class ExcecaoCaldanorFactory
	{
	}
}
