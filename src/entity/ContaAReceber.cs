using System;

namespace Domain.entity
{
	public class ContaAReceber
	{
	}
}
