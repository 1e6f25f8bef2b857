using System;

namespace Infra.TypeExtension
{
	public class MyMonthAndYear
	{
	}
}
