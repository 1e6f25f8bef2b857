/*
 * Tests NotaFiscalDeServicosCalculator and NotaFiscalDeServicosFactory. The calculator runs in
 * order: CalculaValorTotalBruto sums the items, CalculaBaseDasRetencoes sets each tax's
 * withholding base with 5000 as the floor for PIS, COFINS and CSLL, and CalculaNota derives the
 * withheld, due and pricing amounts, a TOTAL row and the net value. The factory builds invoice
 * items, revenues and taxes from billable entries. It also composes the service description, from
 * items or from a tagged template, and builds the validation URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.entity;
using Domain.factory;
using Domain.service;
using Infra.Type;
using Xunit;

namespace Domain.Tests
{
	public class FaturamentoNotaFiscalDeServicosTests
	{
		private readonly NotaFiscalDeServicosCalculator calculadora = new NotaFiscalDeServicosCalculator();
		private readonly NotaFiscalDeServicosFactory fabrica = new NotaFiscalDeServicosFactory();

		/// <summary>
		/// A corporate customer with municipal taxation nature 1 is the case where withholding
		/// bases are filled.
		/// </summary>
		private static NotaFiscalDeServicos Nota(decimal valorBruto, params ImpostoSobreNotaFiscal[] impostos)
		{
			return new NotaFiscalDeServicos
			{
				ClientePessoaJuridica = true,
				IdNaturezaTributacaoMunicipal = 1,
				ValorTotalBruto = valorBruto,
				Impostos = impostos.ToList()
			};
		}

		/// <summary>
		/// Taxes are told apart by name, and all rates are percentages.
		/// </summary>
		private static ImpostoSobreNotaFiscal Imposto(string nome, decimal aliquota = 0, decimal retencao = 0, decimal minimo = 0, decimal formacao = 0)
		{
			return new ImpostoSobreNotaFiscal { NomeDoImposto = nome, Aliquota = aliquota, PercentagemRetencao = retencao, ValorMinimoRetencao = minimo, AliquotaFormacaoDePreco = formacao };
		}

		private static decimal[] Bases(NotaFiscalDeServicos nota) => nota.Impostos.Select(i => i.BaseDeCalculoDaRetencao).ToArray();

		[Fact]
		public void CalculaValorTotalBrutoSemOsItensRemovidos()
		{
			// The preset 99 is replaced, and the removed item's 200 is left out: 1000 + 500 =
			// 1500.
			var nota = new NotaFiscalDeServicos { ValorTotalBruto = 99 };
			nota.Itens.Add(new ItemDeNotaFiscalDeServicosEntity { Valor = 1000 });
			nota.Itens.Add(new ItemDeNotaFiscalDeServicosEntity { Valor = 500, State = State.Added });
			nota.Itens.Add(new ItemDeNotaFiscalDeServicosEntity { Valor = 200, State = State.Removed });

			calculadora.CalculaValorTotalBruto(nota);

			Assert.Equal(1500m, nota.ValorTotalBruto);
		}

		[Fact]
		public void CalculaBaseDasRetencoesComIssLiquidoDeDeducoesEDesconto()
		{
			var nota = Nota(10000, Imposto("ISS"), Imposto("PIS"), Imposto("COFINS"), Imposto("CSLL"), Imposto("IR"));
			nota.ValorDeducoes = 1000;
			nota.ValorDescontoIncondicionado = 500;

			// The ISS base is gross less deductions and the unconditional discount, 10000 − 1000 −
			// 500 = 8500, while the federal taxes use the full 10000.
			calculadora.CalculaBaseDasRetencoes(nota, 5000);
			Assert.Equal(new[] { 8500m, 10000m, 10000m, 10000m, 10000m }, Bases(nota));

			nota.BaseDeCalculoPersonalizada = true;
			nota.ValorTotalBruto = 20000;
			nota.Impostos[1].BaseDeCalculoDaRetencao = 1234;
			// With a custom base, only ISS is recomputed (20000 − 1500 = 18500). The other bases
			// keep their values, including the hand-set 1234, and do not move to 20000.
			calculadora.CalculaBaseDasRetencoes(nota, 5000);
			Assert.Equal(new[] { 18500m, 1234m, 10000m, 10000m, 10000m }, Bases(nota));
		}

		[Theory]
		[InlineData(false, 1)]
		[InlineData(true, 3)]
		public void ClientePessoaFisicaOuServicoForaDoMunicipioNaoTemBaseDeRetencao(bool pessoaJuridica, int natureza)
		{
			var nota = Nota(10000, Imposto("ISS"), Imposto("PIS"), Imposto("IR"));
			nota.ClientePessoaJuridica = pessoaJuridica;
			nota.IdNaturezaTributacaoMunicipal = natureza;
			nota.Impostos.ForEach(i => i.BaseDeCalculoDaRetencao = 99);

			// An individual customer, or taxation nature 3, zeroes every base and overwrites the
			// preset 99.
			calculadora.CalculaBaseDasRetencoes(nota, 5000);

			Assert.Equal(new[] { 0m, 0m, 0m }, Bases(nota));
		}

		[Theory]
		[InlineData(5000)]
		[InlineData(4999.99)]
		public void PisCofinsCsllAteOMinimoNaoTemBaseDeRetencao(decimal valorBruto)
		{
			var nota = Nota(valorBruto, Imposto("ISS"), Imposto("PIS"), Imposto("COFINS"), Imposto("CSLL"), Imposto("IR"));

			// A gross of up to and including 5000 leaves PIS, COFINS and CSLL without a base,
			// while ISS and IR still take the gross.
			calculadora.CalculaBaseDasRetencoes(nota, 5000);

			Assert.Equal(new[] { valorBruto, 0m, 0m, 0m, valorBruto }, Bases(nota));
		}

		[Fact]
		public void CalculaNotaComRetencoesTotalELiquido()
		{
			var nota = new NotaFiscalDeServicos { ClientePessoaJuridica = true, IdNaturezaTributacaoMunicipal = 1, ValorDescontoIncondicionado = 200, ValorDescontoCondicionado = 100 };
			nota.Itens.Add(new ItemDeNotaFiscalDeServicosEntity { Valor = 6000 });
			nota.Itens.Add(new ItemDeNotaFiscalDeServicosEntity { Valor = 4000 });
			nota.Impostos.Add(Imposto("ISS", 5, 5, 0, 2));
			nota.Impostos.Add(Imposto("PIS", 0.65m, 0.65m, 10, 0.65m));
			nota.Impostos.Add(Imposto("COFINS", 3, 3, 10, 3));
			nota.Impostos.Add(Imposto("CSLL", 1, 1, 10, 1));
			nota.Impostos.Add(Imposto("IR", 1.5m, 1.5m, 10));
			nota.Receitas.Add(new NotaFiscalDeServicos.Receita { Valor = 1 });

			// Gross is 6000 + 4000 = 10000. The ISS base is 10000 − 200 = 9800, and the others are
			// 10000 because gross exceeds 5000. The second CalculaNota call checks that repeating
			// the calculation still leaves a single TOTAL row.
			calculadora.CalculaValorTotalBruto(nota);
			calculadora.CalculaBaseDasRetencoes(nota, 5000);
			calculadora.CalculaNota(nota);
			calculadora.CalculaNota(nota);

			// Withheld amounts are ISS 5% × 9800 = 490, PIS 0.65% × 10000 = 65, COFINS 300, CSLL
			// 100 and IR 150, plus a sixth TOTAL row with 1105.
			Assert.Equal(new[] { 490m, 65m, 300m, 100m, 150m, 1105m }, nota.Impostos.Select(i => i.ValorRetido));
			Assert.Equal(new[] { 490m, 65m, 300m, 100m, 150m }, nota.Impostos.Take(5).Select(i => i.ValorDevido));
			// Pricing amounts apply the pricing rate to the tax base: ISS 2% × 9800 = 196. IR has
			// no pricing rate, so its amount is 0.
			Assert.Equal(new[] { 196m, 65m, 300m, 100m, 0m }, nota.Impostos.Take(5).Select(i => i.ValorFormacaoDePreco));
			Assert.Equal(new[] { 9800m, 10000m }, nota.Impostos.Take(2).Select(i => i.BaseDeCalculoDoImposto));
			Assert.Equal("TOTAL", nota.Impostos.Single(i => i.IsTotal).NomeDoImposto);
			Assert.Equal(1105m, nota.ValorImpostosRetidos);
			// Net is 10000 − 1105 withheld − 200 − 100 in discounts = 8595. The single revenue
			// line is reset to gross less both discounts, 9700.
			Assert.Equal(8595m, nota.ValorTotalLiquido);
			Assert.Equal(9700m, nota.Receitas.Single().Valor);
		}

		[Fact]
		public void RetencaoAbaixoDoMinimoEImpostoRemovidoFicamForaDoTotal()
		{
			var nota = Nota(1000, Imposto("PIS", 0.65m, 0.65m, 10), Imposto("IR", 1.5m, 1.5m, 10), Imposto("CSLL", 1, 1, 0));
			nota.Impostos.ForEach(i => i.BaseDeCalculoDaRetencao = 1000);
			nota.Impostos[2].State = State.Removed;

			calculadora.CalculaNota(nota);

			// On a base of 1000, PIS of 6.5 is below its minimum of 10, so nothing is withheld,
			// though 6.5 is still due. IR withholds 15. The removed CSLL still shows 10 but stays
			// out of the TOTAL of 15, so net is 1000 − 15 = 985.
			Assert.Equal(new[] { 0m, 15m, 10m, 15m }, nota.Impostos.Select(i => i.ValorRetido));
			Assert.Equal(6.5m, nota.Impostos[0].ValorDevido);
			Assert.Equal(985m, nota.ValorTotalLiquido);
		}

		[Fact]
		public void CalculaNotaZeraOsImpostosDeServicoForaDoMunicipio()
		{
			var nota = Nota(1000, Imposto("ISS", 5, 5, 0, 5));
			nota.IdNaturezaTributacaoMunicipal = 3;
			nota.Impostos[0].BaseDeCalculoDaRetencao = 1000;

			// Nature 3 clears every ISS amount, including the preset base, and net equals gross.
			calculadora.CalculaNota(nota);

			var iss = nota.Impostos[0];
			Assert.Equal(new[] { 0m, 0m, 0m, 0m, 0m }, new[] { iss.ValorRetido, iss.BaseDeCalculoDoImposto, iss.BaseDeCalculoDaRetencao, iss.ValorDevido, iss.ValorFormacaoDePreco });
			Assert.Equal(1000m, nota.ValorTotalLiquido);
		}

		[Fact]
		public void CriaItemDoFaturavel()
		{
			// A service Id of 0 maps to null and contract 7 stays 7. The item value is the
			// adjusted 950, not the total 1000.
			var item = fabrica.CriaItem(new FaturavelDTO { Id = 8, IdServico = 0, IdContrato = 7, ValorTotal = 1000, ValorTotalAjustado = 950, Quantidade = 2.5m, UnidadeDeMedida = "h", ValorUnitario = 380, Descricao = "Manutenção" });

			Assert.Equal(((int?)null, 950m, 2.5m, "h", 380m, 8, (int?)7, "Manutenção"), (item.IdServico, item.Valor, item.Quantidade, item.UnidadeDeMedida, item.ValorUnitario, item.IdFaturavel, item.IdContrato, item.Descricao));
		}

		[Fact]
		public void CriaItemDeReembolsoPeloValorDasNotasMenosRetencoes()
		{
			// The reimbursement value is supplier invoices less withholdings, 1200 − 50 = 1150.
			// Quantity comes out 0, and contract Id 0 becomes null.
			var item = fabrica.CriaItemDeReembolso(new FaturavelDTO { Id = 9, IdServico = 3, IdContrato = 0, ValorTotalAjustado = 999, ValorNFsFornecedores = 1200, ValorRetencoes = 50, Quantidade = 4, Descricao = "Reembolso de peças" });

			Assert.Equal(((int?)3, 1150m, 0m, 9, (int?)null, "Reembolso de peças"), (item.IdServico, item.Valor, item.Quantidade, item.IdFaturavel, item.IdContrato, item.Descricao));
		}

		[Fact]
		public void CriaItemDaTaxaDeAdministracaoArredondadoAosCentavos()
		{
			var faturaveis = new[] { new FaturavelDTO { ValorTotal = 1000, ValorTotalAjustado = 1 }, new FaturavelDTO { ValorTotal = 234.56m } };

			// The fee uses the unadjusted totals: (1000 + 234.56) × 2.5% = 30.864, rounded to
			// 30.86.
			var item = fabrica.CriaItemDaTaxaDeAdministracao(new ClienteFornecedorDTO { TaxaDeAdministracao = 2.5m }, faturaveis);

			Assert.Equal((30.86m, "Taxa de administração"), (item.Valor, item.Descricao));
		}

		[Fact]
		public void CriaReceitaComContaEUnidadeOuSemElas()
		{
			var faturavel = new FaturavelDTO { IdContrato = 12, NumeroDoContrato = "CT-12", ValorTotal = 1, ValorTotalAjustado = 950 };

			var receita = fabrica.CriaReceita(faturavel, new ContaContabilDTO { Id = 10, CodigoReduzido = 3101, Nome = "Receita de serviços" }, new UnidadeDeNegocioDTO { Id = 4, Nome = "Matriz" });
			// Names read "code - name" for the account and "Id - name" for the unit. Without an
			// account or unit, the Ids fall back to 0 or null and the names to empty strings.
			var semConta = fabrica.CriaReceita(new FaturavelDTO { ValorTotalAjustado = 5 }, null, null);

			Assert.Equal((10, "3101 - Receita de serviços", (int?)4, "4 - Matriz", (int?)12, "CT-12", 950m),
				(receita.IdContaContabil, receita.NomeDaContaContabil, receita.IdUnidadeDeNegocio, receita.NomeDaUnidadeDeNegocio, receita.IdContrato, receita.NumeroDoContrato, receita.Valor));
			Assert.Equal((0, "", (int?)null, "", (int?)null, 5m),
				(semConta.IdContaContabil, semConta.NomeDaContaContabil, semConta.IdUnidadeDeNegocio, semConta.NomeDaUnidadeDeNegocio, semConta.IdContrato, semConta.Valor));
		}

		[Fact]
		public void CriaImpostoDaNotaAPartirDoImpostoCadastrado()
		{
			// The registered tax's Retencao becomes PercentagemRetencao. The note type is set to
			// services, and the row is not a total.
			var imposto = fabrica.CriaImposto(new Imposto { Id = 6, Nome = "COFINS", Aliquota = 3, Retencao = 3, ValorMinimoRetencao = 10, AliquotaFormacaoDePreco = 7.6m });

			Assert.Equal(("Serviços", 6, "COFINS", 3m, 3m, 10m, 7.6m, false), (imposto.TipoDeNota, imposto.IdImposto, imposto.NomeDoImposto, imposto.Aliquota, imposto.PercentagemRetencao, imposto.ValorMinimoRetencao, imposto.AliquotaFormacaoDePreco, imposto.IsTotal));
		}

		[Fact]
		public void CriaDiscriminacaoDosItensComQuantidadeQuandoHouver()
		{
			var itens = new[]
			{
				new ItemDeNotaFiscalDeServicosEntity { Quantidade = 2.5m, UnidadeDeMedida = "h", Descricao = "Manutenção" },
				new ItemDeNotaFiscalDeServicosEntity { Quantidade = 3, Descricao = "Lavagem" },
				new ItemDeNotaFiscalDeServicosEntity { Descricao = "Taxa de administração" }
			};

			var nl = Environment.NewLine;
			// Quantity, unit and description are joined by single spaces, so a missing unit leaves
			// two spaces, and without a quantity only the description appears. Every line ends
			// with a newline, and a null list gives an empty string.
			Assert.Equal("2,5 h Manutenção" + nl + "3  Lavagem" + nl + "Taxa de administração" + nl, fabrica.CriaDiscriminacaoDosServicos(itens));
			Assert.Equal("", fabrica.CriaDiscriminacaoDosServicos((IEnumerable<ItemDeNotaFiscalDeServicosEntity>)null));
		}

		private static FaturavelDTO Faturavel(int os, decimal total, decimal? materiais, decimal? servicos, string placa, string dotacao, string departamento = "Obras", string empenho = "E-9")
		{
			return new FaturavelDTO { IdOrigem = os, Origem = "Ordem de serviço", ValorTotal = total, ValorMateriais = materiais, ValorServicos = servicos, PlacaOuIdentificacao = placa, NumeroDaDotacao = dotacao, NumeroDaNotaDeEmpenho = empenho, NomeDoDepartamento = departamento, NomeDaUnidade = "Centro", NomeDoCentroDeCustos = "Frota" };
		}

		[Fact]
		public void CriaDiscriminacaoPeloModeloPreenchendoCadaTag()
		{
			var taxa = Faturavel(57, 1234.56m, null, 100, "XYZ9K87", "D-2");
			taxa.Origem = "Taxa de administração";
			taxa.Quantidade = 12;
			// Two entries share OS 42 and dotação D-1. One has no materials, one has no services,
			// one has an empty plate, and the fee entry carries 12 as its vehicle count.
			var faturaveis = new[] { Faturavel(42, 1000, 300, 700, "ABC1D23", "D-1"), Faturavel(42, 500, 200, null, "", "D-1"), taxa };
			var modelo = new ModeloDeDocumentoDTO
			{
				Nome = "Prefeitura",
				Texto = "[Nome do Sacado]: [Valor Total] = [Valor Total das Peças] + [Valor Total dos Servicos]\n"
					+ "Taxa [Percentagem Taxa De Administracao]% [Valor Taxa De Administracao]; [Nome do Departamento]/[Nome da Unidade]/[Nome do Centro de Custos]\n"
					+ "OS [Números das Ordens de Serviços]; Dot. [Números das Dotações Orçamentárias]; NE [Números das Notas de Empenho]; [Número de Veículos] veículos: [Placas dos Veículos]"
			};

			var texto = fabrica.CriaDiscriminacaoDosServicos(new NotaFiscalDeServicos { NomeDoCliente = "Prefeitura de Rio Verde" }, new ClienteFornecedorDTO { TaxaDeAdministracao = 5 }, faturaveis, modelo);

			var nl = Environment.NewLine;
			// The total is 1000 + 500 + 1234.56 = 2734.56, and nulls are skipped: parts 300 + 200
			// = 500, services 700 + 100 = 800. The fee of 65,00 is 5% of 500 + 800. OS and dotação
			// numbers appear once each, the empty plate is dropped, and the template's \n comes
			// out as Environment.NewLine.
			Assert.Equal("Prefeitura de Rio Verde: 2.734,56 = 500,00 + 800,00" + nl
				+ "Taxa 5,00% 65,00; Obras/Centro/Frota" + nl
				+ "OS 42 / 57; Dot. D-1 / D-2; NE E-9; 12 veículos: ABC1D23, XYZ9K87", texto);
		}

		[Theory]
		[InlineData("[Valor Total]", 5, false, "Nenhum serviço a faturar selecionado!")]
		[InlineData("[Valor Taxa De Administracao]", 0, true, "O modelo M requer que a taxa de administração seja previamente informada no cadastro do cliente!")]
		[InlineData("[Percentagem Taxa De Administracao]", 0, true, "O modelo M requer que a taxa de administração seja previamente informada no cadastro do cliente!")]
		[InlineData("[Nome do Departamento]", 5, true, "Para utilização do modelo M selecione serviços a faturar de apenas um departamento!")]
		[InlineData("[Números das Notas de Empenho]", 5, true, "Para utilização do modelo M selecione apenas serviços a faturar que possuam o número da respectiva nota de empenho!")]
		public void CriaDiscriminacaoRecusaSelecaoQueOModeloNaoAceita(string texto, decimal taxa, bool comFaturaveis, string mensagem)
		{
			// The second entry belongs to another department and has no commitment number, each of
			// which fails the tag that needs it.
			var faturaveis = comFaturaveis ? new[] { Faturavel(1, 10, 5, 5, "A", "D"), Faturavel(2, 10, 5, 5, "B", "D", "Oficina", null) } : new FaturavelDTO[0];

			var erro = Assert.Throws<Exception>(() => fabrica.CriaDiscriminacaoDosServicos(new NotaFiscalDeServicos(), new ClienteFornecedorDTO { TaxaDeAdministracao = taxa }, faturaveis, new ModeloDeDocumentoDTO { Nome = "M", Texto = texto }));

			Assert.Equal(mensagem, erro.Message);
		}

		[Fact]
		public void MontaUrlDeValidacaoDaNota()
		{
			// The base address, document, number and code are joined as the doc, num and cod query
			// parameters.
			Assert.Equal("https://nfse.rioverde.go.gov.br/valida?doc=12345678000199&num=321&cod=AB12CD", fabrica.MontaUrl("https://nfse.rioverde.go.gov.br/valida", "12345678000199", 321, "AB12CD"));
		}

		[Theory]
		[InlineData(null)]
		[InlineData("")]
		[InlineData("   ")]
		public void MontaUrlRecusaEnderecoEmBranco(string urlBase)
		{
			// Null, empty and whitespace-only base addresses all fail with the same message.
			var erro = Assert.Throws<Exception>(() => fabrica.MontaUrl(urlBase, "12345678000199", 321, "AB12CD"));

			Assert.Equal("Endereço de validação da nota fiscal de serviços não parametrizado!", erro.Message);
		}
	}
}
