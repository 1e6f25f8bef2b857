using System;

namespace Infra.TypeExtension
{
	/// <summary>
	/// Date helpers for due dates: building a date from day, month and year, and business days
	/// (Monday to Friday).
	/// </summary>
	public class MyDate
	{
		/// <summary>
		/// The date of the given day, month and year; a day past the end of the month falls on the
		/// month's last day (day 31 in February 2024 gives 29/02/2024).
		/// </summary>
		public static DateTime GetNewDate(int dia, int mes, int ano)
		{
			var ultimoDiaDoMes = DateTime.DaysInMonth(ano, mes);

			return new DateTime(ano, mes, Math.Min(dia, ultimoDiaDoMes));
		}

		/// <summary>
		/// False on Saturdays and Sundays, true on the other days.
		/// </summary>
		public bool IsDiaUtil(DateTime data)
		{
			return data.DayOfWeek != DayOfWeek.Saturday && data.DayOfWeek != DayOfWeek.Sunday;
		}

		/// <summary>
		/// The date that many business days after the given one: each step moves one day and only
		/// weekdays are counted, so 2 business days from a Friday is the next Tuesday. Zero returns
		/// the date itself; a negative number counts backwards.
		/// </summary>
		public DateTime AdicionaDiasUteis(DateTime data, int dias)
		{
			var passo = dias < 0 ? -1 : 1;
			var restantes = Math.Abs(dias);

			while (restantes > 0)
			{
				data = data.AddDays(passo);

				if (IsDiaUtil(data))
					restantes--;
			}

			return data;
		}
	}
}
