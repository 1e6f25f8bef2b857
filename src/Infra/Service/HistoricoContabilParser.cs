using System;
using System.Text.RegularExpressions;

namespace Infra.Service
{
	/// <summary>
	/// Reads and rewrites the history text of accounting entries.
	/// </summary>
	public class HistoricoContabilParser
	{
		private static readonly Regex SufixoDeVencimento = new Regex(@" VENCIMENTO \d{2}/\d{2}/\d{4}\s*$", RegexOptions.CultureInvariant);

		/// <summary>
		/// The text without the trailing " VENCIMENTO dd/MM/yyyy" that an earlier copy of a
		/// template appended, so a new due date can be appended without stacking a second one.
		/// Text without that suffix comes back unchanged; null stays null.
		/// </summary>
		public string RemoveVencimento(string historico)
		{
			if (historico == null)
				return null;

			return SufixoDeVencimento.Replace(historico, string.Empty);
		}
	}
}
