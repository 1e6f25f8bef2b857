using System;

namespace Domain.Financeiro
{
	public class RecebivelCartaoFactory
	{
	}
}
