using System;
using System.Linq;

namespace Infra.Service
{
	/// <summary>
	/// Formats Brazilian phone numbers for display.
	/// </summary>
	public class FormatadorDeTelefone
	{
		/// <summary>
		/// Formats the digits of the number as "(DD) NNNN-NNNN" (10 digits, landline) or
		/// "(DD) NNNNN-NNNN" (11 digits, mobile); any other character is ignored. Null, or a number
		/// with another count of digits, is returned as it is.
		/// </summary>
		public string Formata(string telefone)
		{
			if (telefone == null) return null;
			string digitos = new string(telefone.Where(c => c >= '0' && c <= '9').ToArray());
			if (digitos.Length != 10 && digitos.Length != 11) return telefone;
			string ddd = digitos.Substring(0, 2);
			string numero = digitos.Substring(2);
			int tamanhoDoPrefixo = numero.Length - 4;
			return String.Format("({0}) {1}-{2}", ddd, numero.Substring(0, tamanhoDoPrefixo), numero.Substring(tamanhoDoPrefixo));
		}
	}
}
