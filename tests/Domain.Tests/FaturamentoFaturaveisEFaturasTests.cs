/*
 * Tests the billing flow. FaturavelFactory builds billable entries from fleet service orders,
 * administration fees and rebates. TextoDeNotaDeDebitoFactory fills a debit-note template,
 * including the balance in words and an RTF expense table. FaturaFactory builds invoices from
 * debit notes or from a service invoice, and a standard invoice passes its Id and repository on to
 * its discounts. Expected due dates are taken relative to DateTime.Today.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.Servicos;
using Domain.Vendas;
using NSubstitute;
using Xunit;

namespace Domain.Tests
{
	public class FaturamentoFaturaveisEFaturasTests
	{
		/// <summary>
		/// Parts total 500 and services 800; the billing date includes a time, which the billable
		/// entry drops.
		/// </summary>
		private static OrdemDeServicoFrotasBO Ordem()
		{
			return new OrdemDeServicoFrotasBO
			{
				NumeroDaOS = 42, ValorDasPecas = 500, ValorDosServicos = 800, DataDeFaturamento = new DateTime(2024, 3, 15, 14, 30, 0),
				PlacaOuIdentificacao = "ABC1D23", NomeDepartamento = "Obras", NomeUnidade = "Centro", NomeCentroDeCusto = "Frota",
				NumeroDaNotaDeEmpenho = "E-9", NumeroDaDotacao = "D-1"
			};
		}

		private static void AssertVenceEmDiasUteis(DateTime vencimento, int dias)
		{
			// Counts the weekdays from tomorrow through the due date. The due date must be that
			// many weekdays ahead and fall on neither Saturday nor Sunday.
			var uteis = Enumerable.Range(1, (vencimento - DateTime.Today).Days).Select(d => DateTime.Today.AddDays(d)).Count(d => d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday);
			Assert.Equal(dias, uteis);
			Assert.NotEqual(DayOfWeek.Saturday, vencimento.DayOfWeek);
			Assert.NotEqual(DayOfWeek.Sunday, vencimento.DayOfWeek);
		}

		[Fact]
		public void CriaFaturavelDaOrdemDeServicoComDescontoContratual()
		{
			var origem = new ParametrosDeIntegracaoFrotasDTO.Origem { DescontoContratualPecas = 10, MetodoDeCalculoVencimentoFaturas = "Dias corridos", DiasVencimentoFaturas = 30 };

			var f = new FaturavelFactory().Cria(Ordem(), origem, 7, 8);

			// Calendar-day terms put the due date 30 days from today, not from the billing date.
			Assert.Equal((DateTime.Today.AddDays(30), "OS 42", 7, 8, 1, 42, "Ordem de serviço", "Aguardando encaminhamento"), (f.DataDeVencimento, f.Descricao, f.IdCliente, f.IdSacado, f.IdEmpresa, f.IdOrigem, f.Origem, f.Situacao));
			// The 10% contractual discount applies to parts only: 500 × 0.9 = 450, plus 800 for
			// services, gives a total of 1250.
			Assert.Equal((1250m, (decimal?)450m, (decimal?)800m, new DateTime(2024, 3, 15)), (f.ValorTotal, f.ValorMateriais, f.ValorServicos, f.DataDeCriacao));
			Assert.Equal(("E-9", "D-1", "Obras", "Centro", "Frota", "ABC1D23"), (f.NumeroDaNotaDeEmpenho, f.NumeroDaDotacao, f.NomeDoDepartamento, f.NomeDaUnidade, f.NomeDoCentroDeCustos, f.PlacaOuIdentificacao));
		}

		[Fact]
		public void CriaFaturavelDaTaxaDeAdministracaoVencendoEmDiasUteis()
		{
			var taxa = new TaxaDeAdministracaoJMKBO { Id = 77, NumeroDeVeiculosAtivos = 12, NumeroDeVeiculosEmManutencao = 3, MesDeReferencia = "03/2024", ValorTotal = 1500, NumeroDaNotaDeEmpenho = "E-9", NumeroDaDotacao = "D-1", NomeDoCentroDeCustos = "Frota" };
			var origem = new ParametrosDeIntegracaoFrotasDTO.Origem { DescontoContratualPecas = 10, MetodoDeCalculoVencimentoFaturas = "Dias úteis", DiasVencimentoFaturas = 5 };

			var f = new FaturavelFactory().Cria(taxa, origem, 7, 8);

			AssertVenceEmDiasUteis(f.DataDeVencimento, 5);
			// The fee's vehicle count appears in the description and becomes the quantity, and
			// materials stay null.
			Assert.Equal(("Taxa de administração de 12 veículos ref. 03/2024", 7, 8, 1, 77, "Taxa de administração", 1500m, 12m), (f.Descricao, f.IdCliente, f.IdSacado, f.IdEmpresa, f.IdOrigem, f.Origem, f.ValorTotal, f.Quantidade));
			Assert.Equal(("E-9", "D-1", "Frota", (decimal?)null), (f.NumeroDaNotaDeEmpenho, f.NumeroDaDotacao, f.NomeDoCentroDeCustos, f.ValorMateriais));
		}

		[Fact]
		public void CriaFaturavelDoRebateArredondandoCadaParte()
		{
			var ordem = Ordem();
			ordem.ValorDasPecas = 333.33m;
			ordem.ValorDosServicos = 1000;

			// Here 8 becomes the drawee. The two rates give parts 333.33 × 1% = 3.3333, rounded to
			// 3.33, and services 1000 × 2.5% = 25. The total, 28.33, adds the rounded parts.
			var f = new FaturavelFactory().Cria(ordem, new OrdemDeServicoFrotasBO.Orcamento { NumeroDaOS = 43 }, new ParametrosDeIntegracaoFrotasDTO.Origem { IdCliente = 9, DiasVencimentoFaturas = 30 }, 8, 1, 2.5m);

			// The customer comes from the integration origin, and the Id and description come from
			// the estimate's OS number. The due date is today despite the 30-day setting.
			Assert.Equal((DateTime.Today, "Rebate sobre a OS 43", 9, 8, 43, "Rebate"), (f.DataDeVencimento, f.Descricao, f.IdCliente, f.IdSacado, f.IdOrigem, f.Origem));
			Assert.Equal(((decimal?)3.33m, (decimal?)25m, 28.33m, "Obras", new DateTime(2024, 3, 15)), (f.ValorMateriais, f.ValorServicos, f.ValorTotal, f.NomeDoDepartamento, f.DataDeCriacao));
		}

		private static NotaDeDebitoBO NotaDeDebito(int id, params decimal[] valores)
		{
			var nota = new NotaDeDebitoBO
			{
				Id = id, IdEmpresa = 1, IdCliente = 7, DataDeEmissao = new DateTime(2024, 3, 31), NomeDoContato = "João",
				Empresa = new EmpresaDTO { Id = 1, RazaoSocial = "Agro Ltda" },
				Cliente = new NotaDeDebitoBO.DadosDoCliente { Nome = "Fazenda Boa Vista", Municipio = new NotaDeDebitoBO.Municipio { Nome = "Rio Verde", Estado = new UnidadeDaFederacaoBO { Sigla = "GO" } } },
				PeriodoDeReferencia = new NotaDeDebitoBO.Periodo { Descricao = "Março/2024" }
			};
			// Items get Ids 1, 2, … in argument order, and all are dated the 10th.
			nota.Itens.AddRange(valores.Select((v, i) => new NotaDeDebitoBO.Item { Id = i + 1, DataDoDocumento = new DateTime(2024, 3, 10), Descricao = "Despesa " + (i + 1), Valor = v }));
			return nota;
		}

		[Fact]
		public void CriaTextoDaNotaDeDebitoPreenchendoCadaTag()
		{
			var modelo = "Nota [Numero da Nota] de [Data], [Periodo de Referencia]. [Nome do Emitente] cobra de [Nome do Cliente], [Municipio do Cliente]-[Estado do Cliente], a/c [Nome do Contato], R$ [Valor] ([Valor por Extenso]).";

			var texto = new TextoDeNotaDeDebitoFactory().CriaTexto(NotaDeDebito(15, 1000, 734.56m), 500, modelo);

			// Items of 1000 + 734.56 = 1734.56, less 500 in advances, leave 1234.56. The reference
			// period comes out in lower case, and dates use the pt-BR format.
			Assert.Equal("Nota 15 de 31/03/2024, março/2024. Agro Ltda cobra de Fazenda Boa Vista, Rio Verde-GO, a/c João, R$ 1.234,56 (mil duzentos e trinta e quatro reais e cinquenta e seis centavos).", texto);
		}

		[Theory]
		[InlineData(1, 0, "1,00 um real")]
		[InlineData(0.5, 0, "0,50 cinquenta centavos")]
		[InlineData(1100, 0, "1.100,00 mil e cem reais")]
		[InlineData(2000000, 0, "2.000.000,00 dois milhões de reais")]
		[InlineData(1001.01, 0, "1.001,01 mil e um reais e um centavo")]
		[InlineData(1000, 1200, "0,00 zero reais")]
		public void CriaTextoDaNotaDeDebitoComOSaldoPorExtenso(decimal valor, decimal adiantamentos, string esperado)
		{
			// Advances above the total clamp the balance at zero (1000 − 1200 gives "zero reais").
			// Singular forms appear for one real and one centavo, and an amount of only centavos
			// omits reais.
			Assert.Equal(esperado, new TextoDeNotaDeDebitoFactory().CriaTexto(NotaDeDebito(1, valor), adiantamentos, "[Valor] [Valor por Extenso]"));
		}

		/// <summary>
		/// Collects the text of each RTF table cell: the content of a brace group, up to an
		/// optional centre or right alignment and the \li100 indent.
		/// </summary>
		private static string[] Celulas(string rtf) => Regex.Matches(rtf, @"\{([^{}]*?)(?:\\qc|\\qr)?\\li100").Select(m => m.Groups[1].Value).ToArray();

		[Fact]
		public void CriaQuadroDeDespesasOrdenadoComAdiantamentosESaldo()
		{
			var nota = NotaDeDebito(15, 1000, 234.56m, 500);
			// Moving the third item earlier and then reversing the list checks that the table
			// orders rows by date; the two items dated the 10th are still listed 1 before 2.
			nota.Itens[2].DataDoDocumento = new DateTime(2024, 3, 5);
			nota.Itens.Reverse();

			var comAdiantamentos = new TextoDeNotaDeDebitoFactory().CriaTexto(nota, 500, "[Quadro de Despesas]");
			var semAdiantamentos = new TextoDeNotaDeDebitoFactory().CriaTexto(nota, 0, "[Quadro de Despesas]");

			// Item values end in two spaces, while the total cells are bold. The advance and
			// balance rows appear only when advances are non-zero.
			var linhas = new[]
			{
				"Data", "Descrição", "Valor",
				"05/03/2024", "Despesa 3", "500,00  ",
				"10/03/2024", "Despesa 1", "1.000,00  ",
				"10/03/2024", "Despesa 2", "234,56  ",
				"", @"\b TOTAL\b0", @"\b 1.734,56\b0"
			};
			Assert.Equal(linhas.Concat(new[] { "", @"\b ADIANTAMENTOS RECEBIDOS\b0", @"\b 500,00\b0", "", @"\b SALDO A PAGAR\b0", @"\b 1.234,56\b0" }), Celulas(comAdiantamentos));
			Assert.Equal(linhas, Celulas(semAdiantamentos));
			// The header, three items, total, advances and balance make seven rows.
			Assert.Equal(7, Regex.Matches(comAdiantamentos, @"\\row\}").Count);
		}

		[Fact]
		public void CriaFaturaDasNotasDeDebitoComUmaDuplicata()
		{
			var notaB = NotaDeDebito(6, 200, 50);
			notaB.Cliente = new NotaDeDebitoBO.DadosDoCliente { Nome = "Outro" };

			// The second note has a different customer name, yet the header and item texts use the
			// first note's customer. Each note's total becomes one item: 100, and 200 + 50 = 250.
			var fatura = new FaturaFactory().Cria(new[] { NotaDeDebito(5, 100), notaB });

			Assert.Equal(("Servicos", DateTime.Today, 1, 7, "Agro Ltda", "Fazenda Boa Vista", 350m, 350m), (fatura.TipoDeFatura, fatura.DataDeEmissao, fatura.IdEmpresa, fatura.IdCliente, fatura.NomeDaEmpresa, fatura.NomeDoCliente, fatura.ValorTotalBruto, fatura.ValorTotalLiquido));
			Assert.Equal(new[] { ("NOTA DE DÉBITO 5 - Fazenda Boa Vista", 5, 100m), ("NOTA DE DÉBITO 6 - Fazenda Boa Vista", 6, 250m) },
				fatura.Itens.Select(i => (i.Especificacao, i.IdOrigem, i.PrecoUnitario)));
			Assert.All(fatura.Itens, i => Assert.Equal(("NOTA DE DÉBITO", 1m, i.PrecoUnitario, i.PrecoUnitario, i.PrecoUnitario), (i.TipoDeOrigem, i.Quantidade, i.ValorBruto, i.ValorLiquido, i.ValorDaBaseDeCalculoDasRetencoes)));
			var duplicata = Assert.Single(fatura.Duplicatas);
			// A single installment, "1/1", for the full 350 falls due today.
			Assert.Equal((DateTime.Today, "1/1", 350m), (duplicata.DataVencimento, duplicata.NumeroParcela, duplicata.Valor));
			Assert.Empty(fatura.Descontos);
		}

		[Fact]
		public void CriaFaturaDaNotaFiscalDeServicosPeloValorLiquido()
		{
			var nota = new NotaFiscalDeServicos
			{
				Id = 90, NumeroDaNota = 1234, NomeDoCliente = "Fazenda Boa Vista", DataDeEmissao = new DateTime(2024, 3, 31), DataDeVencimento = new DateTime(2024, 4, 30),
				IdCliente = 7, IdEmpresa = 1, IdAnoAgricola = 2024, ValorTotalBruto = 10000, ValorTotalLiquido = 8595
			};
			nota.Receitas.Add(new NotaFiscalDeServicos.Receita { IdUnidadeDeNegocio = 4 });

			// An invoice built from a service invoice uses the net 8595 for both gross and net,
			// and takes the business unit of the first revenue line.
			var fatura = new FaturaFactory().Cria(nota);

			Assert.Equal(("Servicos", new DateTime(2024, 3, 31), 7, 1, (int?)2024, (int?)4, 8595m, 8595m), (fatura.TipoDeFatura, fatura.DataDeEmissao, fatura.IdCliente, fatura.IdEmpresa, fatura.IdAnoAgricola, fatura.IdUnidadeDeNegocio, fatura.ValorTotalBruto, fatura.ValorTotalLiquido));
			var item = Assert.Single(fatura.Itens);
			Assert.Equal(("NOTA FISCAL DE SERVIÇOS 1.234 - Fazenda Boa Vista", 90, "NOTA FISCAL DE SERVIÇOS", 1m, 8595m, 8595m, 8595m, 8595m), (item.Especificacao, item.IdOrigem, item.TipoDeOrigem, item.Quantidade, item.PrecoUnitario, item.ValorBruto, item.ValorLiquido, item.ValorDaBaseDeCalculoDasRetencoes));
			var duplicata = Assert.Single(fatura.Duplicatas);
			// The installment takes the invoice's due date, a document number with the pt-BR
			// thousands separator, and an empty installment number.
			Assert.Equal((new DateTime(2024, 4, 30), "NF 1.234", "", 8595m), (duplicata.DataVencimento, duplicata.NumeroDocumento, duplicata.NumeroParcela, duplicata.Valor));
		}

		[Fact]
		public void DescontosSeguemONovoIdEORepositorioDaFaturaPadrao()
		{
			var fatura = new FaturaPadraoBO { Nome = "Padrão" };
			var descontos = new[] { new FaturaPadraoBO.Desconto { Nome = "Pontualidade", Percentagem = 2 }, new FaturaPadraoBO.Desconto { Nome = "Volume", Percentagem = 5 } };
			var repositorio = Substitute.For<IRepositorio>();

			// Discounts are added before the invoice has an Id or a repository. Setting both
			// afterwards must reach the discounts, while their own Ids stay 0; the name change is
			// not propagated.
			fatura.AdicionaDescontos(descontos);
			fatura.Id = 33;
			fatura.Repositorio = repositorio;
			fatura.Nome = "Outro";

			Assert.Equal(descontos, fatura.Descontos);
			Assert.All(descontos, d => Assert.Equal((33, repositorio, 0), (d.IdFaturaPadrao, d.Repositorio, d.Id)));
		}
	}
}
