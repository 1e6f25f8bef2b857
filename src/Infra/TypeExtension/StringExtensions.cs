using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Infra.TypeExtension
{
	/// <summary>
	/// Helpers on strings and lists of strings.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// The first <paramref name="length"/> characters; a shorter string or null is returned as it is.
		/// </summary>
		public static string Truncate(this string value, int length)
		{
			if (value == null || value.Length <= length)
				return value;

			return value.Substring(0, length);
		}

		/// <summary>
		/// Puts the characters of the string, in order, into the '#' places of the mask; the other
		/// characters of the mask are kept. "12345678000195" with "##.###.###/####-##" gives
		/// "12.345.678/0001-95".
		/// </summary>
		public static string Formatted(this string value, string mask)
		{
			if (value == null)
				return null;

			var resultado = new StringBuilder();
			var posicao = 0;

			foreach (var caractere in mask)
			{
				if (posicao >= value.Length)
					break;

				resultado.Append(caractere == '#' ? value[posicao++] : caractere);
			}

			return resultado.ToString();
		}

		/// <summary>
		/// Joins the strings of the list with the separator.
		/// </summary>
		public static string FromList(this IEnumerable<string> values, string separator)
		{
			return string.Join(separator, values);
		}

		/// <summary>
		/// Parses the string as a whole number.
		/// </summary>
		public static int ToInt(this string value)
		{
			return int.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
