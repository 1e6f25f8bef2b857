/*
 * Runs one invoice calculation end to end as a console demo. It fills a NotaFiscalDeServicos, uses
 * the factory to turn DTOs and Imposto records into the invoice's items, revenue and taxes, and
 * runs the three calculator steps in a fixed order. After that it only reads the invoice back to
 * print it. Every printed value is read after the third calculator call.
 */
using System;
using System.Globalization;
using System.Linq;
using DataTransfer.DTO;
using Domain.entity;
using Domain.factory;
using Domain.service;

namespace Example
{
	/// <summary>
	/// Builds a service invoice from three billables and five registered taxes, calculates it and
	/// prints its totals and taxes.
	/// </summary>
	internal static class Program
	{
		private static void Main()
		{
			// Set first because every later :C, :N2, #,##0, 0.00 and dd/MM/yyyy format reads the
			// current culture; under pt-BR the number 1234 prints as 1.234 and 0.65 as 0,65.
			CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("pt-BR");
			var fabrica = new NotaFiscalDeServicosFactory();
			var calculadora = new NotaFiscalDeServicosCalculator();

			var nota = new NotaFiscalDeServicos
			{
				NumeroDaNota = 1234,
				DataDeEmissao = new DateTime(2024, 3, 31),
				NomeDoCliente = "Prefeitura de Rio Verde",
				ClientePessoaJuridica = true,
				IdNaturezaTributacaoMunicipal = 1,
				ValorDescontoIncondicionado = 150
			};

			// The adjusted totals here equal quantity times unit price (40 × 150 = 6000, 1 × 2500
			// = 2500, 12.5 × 120 = 1500), which add up to 10,000.
			var faturaveis = new[]
			{
				new FaturavelDTO { Id = 1, IdServico = 10, Quantidade = 40, UnidadeDeMedida = "h", ValorUnitario = 150, ValorTotalAjustado = 6000, Descricao = "Manutenção de tratores" },
				new FaturavelDTO { Id = 2, IdServico = 11, Quantidade = 1, UnidadeDeMedida = "un", ValorUnitario = 2500, ValorTotalAjustado = 2500, Descricao = "Revisão da colheitadeira" },
				new FaturavelDTO { Id = 3, IdServico = 12, Quantidade = 12.5m, UnidadeDeMedida = "h", ValorUnitario = 120, ValorTotalAjustado = 1500, Descricao = "Pulverização" }
			};
			nota.Itens.AddRange(faturaveis.Select(fabrica.CriaItem));
			// Exactly one revenue is added, and the Receitas[0] read further down relies on that.
			nota.Receitas.Add(fabrica.CriaReceita(faturaveis[0], new ContaContabilDTO { Id = 1, CodigoReduzido = 3101, Nome = "Receita de serviços" }, null));

			var impostos = new[]
			{
				new Imposto { Id = 1, Nome = "ISS", Aliquota = 5, Retencao = 5, AliquotaFormacaoDePreco = 5 },
				new Imposto { Id = 2, Nome = "PIS", Aliquota = 0.65m, Retencao = 0.65m, ValorMinimoRetencao = 10, AliquotaFormacaoDePreco = 0.65m },
				new Imposto { Id = 3, Nome = "COFINS", Aliquota = 3, Retencao = 3, ValorMinimoRetencao = 10, AliquotaFormacaoDePreco = 3 },
				new Imposto { Id = 4, Nome = "CSLL", Aliquota = 1, Retencao = 1, ValorMinimoRetencao = 10, AliquotaFormacaoDePreco = 1 },
				new Imposto { Id = 5, Nome = "IR", Aliquota = 1.5m, Retencao = 1.5m, ValorMinimoRetencao = 10 }
			};
			nota.Impostos.AddRange(impostos.Select(fabrica.CriaImposto));

			calculadora.CalculaValorTotalBruto(nota);
			calculadora.CalculaBaseDasRetencoes(nota, 5000);
			calculadora.CalculaNota(nota);

			Console.WriteLine($"Nota fiscal de serviços {nota.NumeroDaNota:#,##0} de {nota.DataDeEmissao:dd/MM/yyyy} - {nota.NomeDoCliente}");
			Console.Write(fabrica.CriaDiscriminacaoDosServicos(nota.Itens));
			Console.WriteLine();
			// A width of -24 left-aligns the label in 24 characters and 14 right-aligns the
			// amount, so the labels and values form two columns.
			Console.WriteLine($"{"Valor bruto",-24}{nota.ValorTotalBruto,14:C}");
			Console.WriteLine($"{"Desconto incondicionado",-24}{nota.ValorDescontoIncondicionado,14:C}");
			Console.WriteLine($"{"Impostos retidos",-24}{nota.ValorImpostosRetidos,14:C}");
			Console.WriteLine($"{"Valor líquido",-24}{nota.ValorTotalLiquido,14:C}");
			Console.WriteLine($"{"Receita",-24}{nota.Receitas[0].Valor,14:C}");
			Console.WriteLine();
			// The header widths (8, 9, 14, 12, 14, 12) match the row format below so the columns
			// line up; negative widths left-align.
			Console.WriteLine($"{"Imposto",-8}{"Alíquota",9}{"Base",14}{"Devido",12}{"Base ret.",14}{"Retido",12}");
			foreach (var imposto in nota.Impostos)
			{
				// Rows flagged IsTotal get a blank rate column; the others print the rate with two
				// decimals and a percent sign, so 0.65 becomes 0,65%.
				var aliquota = imposto.IsTotal ? "" : imposto.Aliquota.ToString("0.00") + "%";
				Console.WriteLine($"{imposto.NomeDoImposto,-8}{aliquota,9}{imposto.BaseDeCalculoDoImposto,14:N2}{imposto.ValorDevido,12:N2}{imposto.BaseDeCalculoDaRetencao,14:N2}{imposto.ValorRetido,12:N2}");
			}
		}
	}
}
