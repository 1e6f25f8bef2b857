using System;

namespace DataTransfer.DTO
{
	public class CustosFabrisRacoesDTO
	{
		public class Custo
		{
		}
	}
}
