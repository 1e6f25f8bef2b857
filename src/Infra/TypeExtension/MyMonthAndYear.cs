using System;

namespace Infra.TypeExtension
{
	/// <summary>
	/// A month of a year, read from a number in the yyyyMM form (e.g. 202403 is March 2024).
	/// </summary>
	public class MyMonthAndYear
	{
		public MyMonthAndYear(int anoEMes)
		{
			int mes = anoEMes % 100;
			int ano = anoEMes / 100;

			if (mes < 1 || mes > 12 || ano < 1 || ano > 9999)
				throw new ArgumentOutOfRangeException(nameof(anoEMes), anoEMes, "Mês/ano inválido: informe no formato AAAAMM.");

			Month = mes;
			Year = ano;
		}

		public int Month { get; }

		public int Year { get; }
	}
}
