using System;

namespace DataTransfer.DTO
{
	public class SaldoDeEstoqueDTO
	{
		public class ChaveLocalItem
		{
		}
	}
}
