using System;

namespace Domain.entity
{
	public class NotaFiscalDeServicos
	{
		public class Receita
		{
		}
	}
}
