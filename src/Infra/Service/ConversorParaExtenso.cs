using System;
using System.Collections.Generic;

namespace Infra.Service
{
	/// <summary>
	/// Writes an amount of money in Portuguese words, in reais and centavos, e.g. 1234.56 gives
	/// "mil duzentos e trinta e quatro reais e cinquenta e seis centavos".
	/// </summary>
	public class ConversorParaExtenso
	{
		private static readonly string[] Unidades =
		{
			"zero", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove",
			"dez", "onze", "doze", "treze", "quatorze", "quinze", "dezesseis", "dezessete", "dezoito", "dezenove"
		};

		private static readonly string[] Dezenas =
		{
			"", "", "vinte", "trinta", "quarenta", "cinquenta", "sessenta", "setenta", "oitenta", "noventa"
		};

		private static readonly string[] Centenas =
		{
			"", "cento", "duzentos", "trezentos", "quatrocentos", "quinhentos", "seiscentos", "setecentos", "oitocentos", "novecentos"
		};

		private const decimal Limite = 1000000000000M;

		/// <summary>
		/// The amount is rounded to cents first. Zero gives "zero reais"; an amount under one real
		/// gives the centavos alone ("cinquenta centavos"); exact millions and billions take
		/// "de reais" ("um milhão de reais"). Amounts from 0 up to 999,999,999,999.99 are accepted.
		/// </summary>
		public string Converte(decimal valor)
		{
			valor = Math.Round(valor, 2, MidpointRounding.AwayFromZero);

			if (valor < decimal.Zero || valor >= Limite)
			{
				throw new ArgumentOutOfRangeException(nameof(valor), valor, "Valor fora da faixa aceita para conversão por extenso (de zero a menos de um trilhão).");
			}

			var reais = (long)decimal.Truncate(valor);
			var centavos = (int)((valor - reais) * 100);

			if (reais == 0 && centavos == 0)
			{
				return "zero reais";
			}

			var partes = new List<string>();

			if (reais > 0)
			{
				string moeda;
				if (reais == 1)
					moeda = "real";
				else if (reais % 1000000 == 0)
					moeda = "de reais";
				else
					moeda = "reais";

				partes.Add(EscreveInteiro(reais) + " " + moeda);
			}

			if (centavos > 0)
			{
				partes.Add(EscreveInteiro(centavos) + (centavos == 1 ? " centavo" : " centavos"));
			}

			return string.Join(" e ", partes);
		}

		/// <summary>
		/// Writes 1 to 999,999,999,999 by groups of three digits. The last group is joined with
		/// "e" when it is below one hundred or a whole number of hundreds ("mil e cem", "mil e
		/// vinte"), and with a space otherwise ("mil duzentos e trinta e quatro").
		/// </summary>
		private static string EscreveInteiro(long numero)
		{
			var bilhoes = (int)(numero / 1000000000);
			var milhoes = (int)(numero / 1000000 % 1000);
			var milhares = (int)(numero / 1000 % 1000);
			var unidades = (int)(numero % 1000);

			var grupos = new List<KeyValuePair<int, string>>();

			if (bilhoes > 0)
				grupos.Add(new KeyValuePair<int, string>(bilhoes, bilhoes == 1 ? "um bilhão" : EscreveCentena(bilhoes) + " bilhões"));

			if (milhoes > 0)
				grupos.Add(new KeyValuePair<int, string>(milhoes, milhoes == 1 ? "um milhão" : EscreveCentena(milhoes) + " milhões"));

			if (milhares > 0)
				grupos.Add(new KeyValuePair<int, string>(milhares, milhares == 1 ? "mil" : EscreveCentena(milhares) + " mil"));

			if (unidades > 0)
				grupos.Add(new KeyValuePair<int, string>(unidades, EscreveCentena(unidades)));

			var texto = grupos[0].Value;
			for (var i = 1; i < grupos.Count; i++)
			{
				var ultimo = i == grupos.Count - 1;
				var valorDoGrupo = grupos[i].Key;
				var separador = ultimo && (valorDoGrupo < 100 || valorDoGrupo % 100 == 0) ? " e " : " ";
				texto += separador + grupos[i].Value;
			}

			return texto;
		}

		/// <summary>
		/// Writes 1 to 999: "cem" for exactly one hundred, "cento e ..." above it.
		/// </summary>
		private static string EscreveCentena(int numero)
		{
			if (numero == 100)
				return "cem";

			var centena = numero / 100;
			var resto = numero % 100;

			if (centena == 0)
				return EscreveDezena(resto);

			if (resto == 0)
				return Centenas[centena];

			return Centenas[centena] + " e " + EscreveDezena(resto);
		}

		private static string EscreveDezena(int numero)
		{
			if (numero < 20)
				return Unidades[numero];

			var dezena = numero / 10;
			var unidade = numero % 10;

			return unidade == 0 ? Dezenas[dezena] : Dezenas[dezena] + " e " + Unidades[unidade];
		}
	}
}
