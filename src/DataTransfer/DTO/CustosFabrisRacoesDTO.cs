using System;

namespace DataTransfer.DTO
{
	public class CustosFabrisRacoesDTO
	{
		/// <summary>
		/// Feed-mill cost of one farm in one month.
		/// </summary>
		public class Custo
		{
			public int IdGranja { get; set; }

			public int Ano { get; set; }

			public int Mes { get; set; }

			public decimal Valor { get; set; }
		}
	}
}
