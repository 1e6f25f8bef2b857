using System;

namespace DataTransfer.DTO
{
	public class LoteFinanceiroDTO
	{
		public class Lancamento
		{
		}
	}
}
