/*
 * Tests LancamentoContabil1Factory on entries for paying and settling payables, writing off
 * provisioned interest, settling against supplier advances, moving material out of and back into
 * stock, and posting input application sheets. Each test builds DTOs or BOs, calls one factory
 * method and compares the result with Linhas, whose expected strings list each partida as side,
 * account and amount, joined by "|". The helpers below share fixed ids: title 33, supplier 55,
 * cost center 41 in business unit 6, agricultural year 8 and company 2. xUnit creates a new class
 * instance, and so a new factory, for each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Estoques;
using Domain.Financeiro;
using Xunit;
using static Domain.Tests.LancamentosContabeisTests;

namespace Domain.Tests
{
	public class LancamentosContabeisBaixasEMateriaisTests
	{
		private readonly LancamentoContabil1Factory factory = new LancamentoContabil1Factory();

		private static PagamentoDeTitulosBO.ClassificacaoContabil Classificacao(int idConta, int? idCentro = null, int? idUnidade = null)
		{
			return new PagamentoDeTitulosBO.ClassificacaoContabil { IdConta = idConta, IdCentroDeCusto = idCentro, IdUnidadeDeNegocio = idUnidade };
		}

		/// <summary>
		/// Builds a payment through bank account 990. Title 33 pays the given principal with fine
		/// 20, interest 15 and discount 5, and title 34 pays only an exchange variation of 12. The
		/// call then receives the provisions and the classifications. Per the assertions, the
		/// discount goes to 740, fine and interest both go to 720 with center 41, and the variation
		/// goes to 760.
		/// </summary>
		private LancamentoContabilBO BaixaDeContasAPagar(decimal principal, params ProvisaoContabilDeContaAPagarDTO[] provisoes)
		{
			// Valor is principal + 42 because 20 + 15 - 5 + 12 = 42; with principal 500 the bank
			// credit is 542.
			var movimentacao = new MovimentacaoFinanceiraBO { Id = 44, Data = new DateTime(2024, 6, 10), Descricao = "PAGTO AGRO SUL", IdAnoAgricola = 8, IdEmpresa = 2, NumeroDoDocumento = "CHQ 1", Valor = principal + 42m, ContaCorrente = new ContaCorrenteBO { IdContaContabil = 990 } };
			movimentacao.PagamentosDeTitulos.Add(new PagamentoDeTitulosBO { IdContaAPagar = 33, ValorPrincipal = principal, ValorDaMulta = 20m, ValorDosJuros = 15m, ValorDosDescontos = 5m });
			movimentacao.PagamentosDeTitulos.Add(new PagamentoDeTitulosBO { IdContaAPagar = 34, ValorDaVariacaoCambial = 12m });
			// Title 33 has principal 1000 and provisions 600 + 400 = 1000 in the main test, so a
			// 500 payment splits 300 and 200.
			var titulos = new[] { new ContaAPagar { Id = 33, ValorPrincipal = 1000m }, new ContaAPagar { Id = 34 } };
			var centros = new[] { new CentroDeCustoBO { Id = 41, IdUnidade = 6 } };

			return factory.CriaBaixaDeContasAPagar(movimentacao, titulos, provisoes, centros, Classificacao(740), Classificacao(720, 41, 9), Classificacao(720, 41, 9), Classificacao(750), Classificacao(760));
		}

		/// <summary>
		/// Every provision belongs to title 33 and supplier 55; only the account and amount vary.
		/// </summary>
		private static ProvisaoContabilDeContaAPagarDTO Provisao(int idConta, decimal valor)
		{
			return new ProvisaoContabilDeContaAPagarDTO { IdContaAPagar = 33, IdContaContabil = idConta, IdClienteFornecedor = 55, Valor = valor };
		}

		[Fact]
		public void CriaBaixaDeContasAPagarRepartindoOPrincipalPelasProvisoesEConsolidando()
		{
			var lancamento = BaixaDeContasAPagar(500m, Provisao(200, 600m), Provisao(210, 400m));

			// Fine and interest share account 720 and center 41, so they merge into one 35,00
			// line. Debits come before credits.
			Assert.Equal("D 200 300,00|D 210 200,00|D 720 35,00|D 760 12,00|C 740 5,00|C 990 542,00", Linhas(lancamento));
			// The supplier is carried only onto the provision debits, not onto the bank, discount
			// or expense lines.
			Assert.Equal(new int?[] { 55, 55, null, null, null, null }, lancamento.Partidas.Select(p => p.IdClienteFornecedor));
			// The 720 line gets unit 6 from center 41 in the centros list, not the 9 given in its
			// classification.
			Assert.Equal(new int?[] { null, null, 6, null, null, null }, lancamento.Partidas.Select(p => p.IdUnidadeDeNegocios));
			// Valor 547 is the debit total 300 + 200 + 35 + 12, which also equals the credits 5 +
			// 542.
			Assert.Equal(("PAGTO AGRO SUL", "CHQ 1", "MovimentacaoFinanceira", 44, 547m), (lancamento.Historico, lancamento.NumeroDocumento, lancamento.Origem, lancamento.IdOrigem.Value, lancamento.Valor.Value));
			// The test fails if Valida throws on this entry.
			lancamento.Valida();
		}

		[Fact]
		public void BaixaDeContasAPagarExigeProvisaoSuficiente()
		{
			// Without any provision for title 33, building the entry throws.
			var erro = Assert.Throws<Exception>(() => BaixaDeContasAPagar(500m));
			Assert.Equal("O título 33 não foi provisionado na contabilidade!", erro.Message);

			// A single provision of 450 cannot cover the 500 principal, so a different message is
			// expected.
			erro = Assert.Throws<Exception>(() => BaixaDeContasAPagar(500m, Provisao(200, 450m)));
			Assert.Equal("Valor provisionado na contabilidade para o título 33 é insuficiente!", erro.Message);
		}

		[Fact]
		public void CriaBaixaDeProvisaoDeJurosProporcionalAosCreditosProvisionados()
		{
			// This provision credits 80 and 40 out of 120. Writing off 60 is half of it, so the
			// debits become 40 and 20 and the 760 debit of 120 turns into a 60 credit.
			var provisao = new LancamentoContabilBO { Valor = 120m };
			provisao.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 760, ValorDebito = 120m });
			provisao.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 200, IdCentroDeCustos = 41, IdClienteFornecedor = 55, ValorCredito = 80m });
			provisao.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 210, ValorCredito = 40m });
			var baixa = new BaixaDeContasAPagarContraAdiantamentoDTO.Baixa { IdContaAPagar = 33, NomeDoFornecedor = "AGRO SUL", IdAnoAgricola = 8, NumeroDocumento = "NF 77", ValorBaixaProvisaoJuros = 60m };

			var lancamento = factory.CriaBaixaDeProvisaoDeJuros(baixa, provisao, new DateTime(2024, 6, 10), 2);

			Assert.Equal("D 200 40,00|D 210 20,00|C 760 60,00", Linhas(lancamento));
			// The second partida had no supplier in the provision, and the copy is expected to
			// carry 0 rather than null. The 760 line carries none.
			Assert.Equal(new int?[] { 55, 0, null }, lancamento.Partidas.Select(p => p.IdClienteFornecedor));
			// The cost center of the provision partida is kept on its mirrored line.
			Assert.Equal(41, lancamento.Partidas[0].IdCentroDeCustos);
			Assert.Equal(("BAIXA DE JUROS PROVISIONADOS TÍTULO 33 DE AGRO SUL", "NF 77", "BaixaDeProvisaoDeJuros"), (lancamento.Historico, lancamento.NumeroDocumento, lancamento.Origem));
			// IdOrigem is the title id 33 here, while the date, company and year come from the
			// arguments and the DTO.
			Assert.Equal((new DateTime(2024, 6, 10), 33, 2, 8, 60m), (lancamento.DataReferencia.Value, lancamento.IdOrigem.Value, lancamento.IdEmpresa, lancamento.IdAnoAgricola, lancamento.Valor.Value));
		}

		[Fact]
		public void CriaBaixaDeContaAPagarContraAdiantamentoAFornecedor()
		{
			// Advances are credited to account 780. The fine uses 720 with center 41, and the
			// discount uses 740 with unit 7 and no center.
			var formulario = new BaixaDeContasAPagarContraAdiantamentoDTO { IdEmpresa = 2, IdContaContabilVinculadaAosAdiantamentos = 780, ClassificacaoMulta = Classificacao(720, 41, 9), ClassificacaoDesconto = Classificacao(740, null, 7) };
			var baixa = new BaixaDeContasAPagarContraAdiantamentoDTO.Baixa { IdFornecedor = 55, ValorPrincipal = 100m, ValorDaMulta = 10m, ValorDosDescontos = 4m, ValorParaPagamento = 106m };
			var adiantamento = new Adiantamento { Id = 12, Data = new DateTime(2024, 6, 12), Historico = "ADIANTAMENTO A AGRO SUL", NumeroDocumento = "AD-12", Valor = 500m };
			// Provisions 300 and 700 total 1000, so the principal of 100 splits into 30 and 70.
			var provisoes = new[] { Provisao(200, 300m), Provisao(210, 700m) };
			var centros = new Dictionary<int, CentroDeCusto> { { 41, new CentroDeCusto { IdUnidade = 6 } } };

			var lancamento = factory.CriaBaixaDeAdiantamentoAFornecedor(formulario, baixa, adiantamento, provisoes, centros, 8);

			// The 780 credit is ValorParaPagamento 106 = 100 + 10 - 4, and the discount is
			// credited on its own line.
			Assert.Equal("D 200 30,00|D 210 70,00|D 720 10,00|C 780 106,00|C 740 4,00", Linhas(lancamento));
			Assert.Equal(new int?[] { 55, 55, null, 55, null }, lancamento.Partidas.Select(p => p.IdClienteFornecedor));
			// The fine line takes unit 6 from center 41 in the dictionary; the discount keeps unit
			// 7 because it has no center.
			Assert.Equal(new int?[] { null, null, 6, null, 7 }, lancamento.Partidas.Select(p => p.IdUnidadeDeNegocios));
			// The header is copied from the advance. Valor 110 is the debit total 30 + 70 + 10.
			Assert.Equal(("ADIANTAMENTO A AGRO SUL", "AD-12", "Adiantamento", 12, 110m), (lancamento.Historico, lancamento.NumeroDocumento, lancamento.Origem, lancamento.IdOrigem.Value, lancamento.Valor.Value));
			lancamento.Valida();
		}

		/// <summary>
		/// Three fields of equal area 1 on centers 41, 42 and 43. The header center is optional,
		/// and unit 6 is set only when a center is given.
		/// </summary>
		private static RequisicaoDeMaterialDTO Requisicao(int? idCentroDeCusto)
		{
			var requisicao = new RequisicaoDeMaterialDTO { IdAnoAgricola = 8, IdCentroDeCusto = idCentroDeCusto, IdUnidadeDeNegocio = idCentroDeCusto.HasValue ? 6 : null };
			requisicao.Lavouras.Add(new RequisicaoDeMaterialDTO.Lavoura { IdCentroDeCusto = 41, IdUnidadeDeNegocio = 6, Area = 1m });
			requisicao.Lavouras.Add(new RequisicaoDeMaterialDTO.Lavoura { IdCentroDeCusto = 42, IdUnidadeDeNegocio = 6, Area = 1m });
			requisicao.Lavouras.Add(new RequisicaoDeMaterialDTO.Lavoura { IdCentroDeCusto = 43, IdUnidadeDeNegocio = 7, Area = 1m });
			return requisicao;
		}

		/// <summary>
		/// Expression-bodied, so each access returns a new array: movement 300 of item 5, quantity
		/// 1500, value 100.
		/// </summary>
		private static MovimentoDeEstoqueDTO[] Movimentos => new[] { new MovimentoDeEstoqueDTO { Id = 300, IdItem = 5, Quantidade = 1500m, Valor = 100m } };

		private static ItemDeEstoqueDTO[] Itens => new[] { new ItemDeEstoqueDTO { Id = 5, IdGrupo = 9 } };

		/// <summary>
		/// Group 9 holds stock on 810. Passing a null cost account lets a test reach the
		/// missing-account error.
		/// </summary>
		private static GrupoDeEstoqueDTO[] Grupos(int? idCustoDespesa) => new[] { new GrupoDeEstoqueDTO { Id = 9, Nome = "FERTILIZANTES", IdContaContabil = 810, IdCustoDespesa = idCustoDespesa } };

		[Fact]
		public void CriaRetiradaDeMaterialPelaAreaDasLavourasComORestoNaUltima()
		{
			var retirada = new RetiradaDeMaterialDTO { IdRequisicaoDeMaterial = 1234, Data = new DateTime(2024, 9, 2) };
			retirada.Movimentos.Add(new RetiradaDeMaterialDTO.Movimento { IdItem = 5, NomeDoItem = "UREIA", NomeDaUnidade = "KG", Quantidade = 1500m, IdContaDebito = 700 });

			// With no header center on the requisition, the amount is shared among the fields.
			var lancamento = factory.Cria(retirada, Requisicao(null), new LocalDeArmazenagemBO { IdEmpresa = 2 }, Movimentos, Itens, Grupos(820)).Single();

			// 100 split over three equal areas gives 33,33 twice, and the remainder 33,34 lands on
			// the last field.
			Assert.Equal("D 700 33,33|D 700 33,33|D 700 33,34|C 810 100,00", Linhas(lancamento));
			Assert.Equal(new int?[] { 41, 42, 43, null }, lancamento.Partidas.Select(p => p.IdCentroDeCustos));
			// Quantity is split the same way: 1500 / 3 = 500 per field, and the credit line has
			// none.
			Assert.Equal(new decimal?[] { 500m, 500m, 500m, null }, lancamento.Partidas.Select(p => p.Quantidade));
			// The quantity and the requisition number are formatted with a thousands separator
			// (1.500, 1.234). IdOrigem is the stock movement id 300.
			Assert.Equal(("RETIRADA DE 1.500 KG DE UREIA CFME REQUISIÇÃO NR. 1234", "1.234", "MovimentoDeEstoque", 300), (lancamento.Historico, lancamento.NumeroDocumento, lancamento.Origem, lancamento.IdOrigem.Value));
			Assert.Equal((new DateTime(2024, 9, 2), 8, 2, 100m), (lancamento.DataReferencia.Value, lancamento.IdAnoAgricola, lancamento.IdEmpresa, lancamento.Valor.Value));
		}

		[Fact]
		public void RetiradaDeMaterialExigeMovimentoEContaDeCustos()
		{
			var retirada = new RetiradaDeMaterialDTO();
			retirada.Movimentos.Add(new RetiradaDeMaterialDTO.Movimento { IdItem = 5, NomeDoItem = "UREIA" });

			// The group has no IdCustoDespesa, so the cost account error is raised while the
			// movement list is still present.
			var erro = Assert.Throws<Exception>(() => factory.Cria(retirada, Requisicao(41), new LocalDeArmazenagemBO(), Movimentos, Itens, Grupos(null)));
			Assert.Equal("Conta de custos não definida para o grupo de estoque FERTILIZANTES!", erro.Message);

			// With the cost account set but no stock movement for item 5, the material is reported
			// as not found.
			erro = Assert.Throws<Exception>(() => factory.Cria(retirada, Requisicao(41), new LocalDeArmazenagemBO(), new MovimentoDeEstoqueDTO[0], Itens, Grupos(820)));
			Assert.Equal("Movimento de estoque do material UREIA não encontrado!", erro.Message);
		}

		[Fact]
		public void CriaDevolucaoDeMaterialAoCentroDeCustoDaRequisicao()
		{
			var devolucao = new DevolucaoDeMaterialDTO { IdRequisicaoDeMaterial = 1234, Data = new DateTime(2024, 9, 5) };
			devolucao.Movimentos.Add(new DevolucaoDeMaterialDTO.Movimento { IdItem = 5, NomeDoItem = "UREIA", NomeDaUnidade = "KG", Quantidade = 250.5m, IdContaDebito = 700 });

			// The requisition has center 41, so the whole amount posts to that center instead of
			// being split among the fields.
			var lancamento = factory.Cria(devolucao, Requisicao(41), new LocalDeArmazenagemBO { IdEmpresa = 2 }, Movimentos, Itens, Grupos(820)).Single();

			// Sides are the reverse of a withdrawal: cost 700 is credited and stock 810 is
			// debited. The amount is the movement Valor of 100 even though 250,5 is returned.
			Assert.Equal("C 700 100,00|D 810 100,00", Linhas(lancamento));
			Assert.Equal((41, 6), (lancamento.Partidas[0].IdCentroDeCustos.Value, lancamento.Partidas[0].IdUnidadeDeNegocios.Value));
			Assert.Equal(("DEVOLUÇÃO DE 250,5 KG DE UREIA CFME REQUISIÇÃO NR. 1234", "1.234", 300, 100m), (lancamento.Historico, lancamento.NumeroDocumento, lancamento.IdOrigem.Value, lancamento.Valor.Value));
		}

		[Fact]
		public void CriaUmLancamentoPorEmpresaDaFichaDeAplicacaoDeInsumos()
		{
			var ficha = new FichaDeAplicacaoDeInsumosDTO { Id = 77, IdAnoAgricola = 8, DataDaAplicacao = new DateTime(2024, 11, 3) };
			ficha.Aplicacoes.Add(new FichaDeAplicacaoDeInsumosDTO.Aplicacao { IdEmpresa = 2, IdContaContabilEstoque = 810, IdContaContabilCusto = 700, IdCentroDeCusto = 41, QuantidadeTotal = 100m, Valor = 500m });
			ficha.Aplicacoes.Add(new FichaDeAplicacaoDeInsumosDTO.Aplicacao { IdEmpresa = 3, IdContaContabilEstoque = 811, IdContaContabilCusto = 701, IdCentroDeCusto = 43, QuantidadeTotal = 10m, Valor = 80m });
			ficha.Aplicacoes.Add(new FichaDeAplicacaoDeInsumosDTO.Aplicacao { IdEmpresa = 2, IdContaContabilEstoque = 810, IdContaContabilCusto = 700, IdCentroDeCusto = 42, QuantidadeTotal = 50m, Valor = 250m });

			// Applications are grouped by IdEmpresa: company 2 has two applications and company 3
			// has one.
			var lancamentos = factory.Cria(ficha);

			// Each company gets one stock credit that sums its applications (500 + 250 = 750) and
			// one cost debit per application.
			Assert.Equal(new[] { "C 810 750,00|D 700 500,00|D 700 250,00", "C 811 80,00|D 701 80,00" }, lancamentos.Select(Linhas));
			Assert.Equal(new[] { 2, 3 }, lancamentos.Select(l => l.IdEmpresa));
			Assert.Equal(new decimal?[] { 750m, 80m }, lancamentos.Select(l => l.Valor));
			// The credit line has no center or quantity; each debit keeps its own center and
			// quantity.
			Assert.Equal(new int?[] { null, 41, 42 }, lancamentos[0].Partidas.Select(p => p.IdCentroDeCustos));
			Assert.Equal(new decimal?[] { null, 100m, 50m }, lancamentos[0].Partidas.Select(p => p.Quantidade));
			Assert.Equal(("APLICAÇÃO DE INSUMOS EM LAVOURAS CONFORME FICHA DE APLICAÇÃO NÚMERO 77", "Ficha 77", "FichaDeAplicacaoDeInsumos", 77), (lancamentos[0].Historico, lancamentos[0].NumeroDocumento, lancamentos[0].Origem, lancamentos[0].IdOrigem.Value));
		}

		[Fact]
		public void CriaBaixasDeJurosComAProvisaoDoFinanciamentoDoTitulo()
		{
			var movimentacao = new MovimentacaoFinanceiraBO { Id = 44, Data = new DateTime(2024, 6, 10) };
			// Title 34 has zero interest to write off, and only two entries are expected for the
			// three payments.
			movimentacao.PagamentosDeTitulos.Add(new PagamentoDeTitulosBO { IdContaAPagar = 34, ValorBaixaProvisaoJuros = 0m });
			movimentacao.PagamentosDeTitulos.Add(new PagamentoDeTitulosBO { IdContaAPagar = 33, ValorBaixaProvisaoJuros = 60m });
			movimentacao.PagamentosDeTitulos.Add(new PagamentoDeTitulosBO { IdContaAPagar = 35, ValorBaixaProvisaoJuros = 30m });
			// Title 33 comes from financing 500, while title 35 has no origin.
			var titulos = new[] { new ContaAPagar { Id = 33, IdEmpresa = 2, NomeDoFornecedor = "BANCO RURAL", Origem = "Financiamento", IdOrigem = 500 }, new ContaAPagar { Id = 35, IdEmpresa = 2 } };
			var outra = new LancamentoContabilDTO { Origem = "ProvisaoDeJuros", IdOrigem = 34, Valor = 10m };
			// Title 33 is matched to this financing provision (origin 500). Its 120 yields a 60
			// write-off on account 200 for supplier 57.
			var doFinanciamento = new LancamentoContabilDTO { Origem = "Financiamento - Provisão Juros", IdOrigem = 500, Valor = 120m };
			doFinanciamento.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = 760, ValorDebito = 120m });
			doFinanciamento.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = 200, IdClienteFornecedor = 57, ValorCredito = 120m });
			// Title 35 uses its own ProvisaoDeJuros entry, giving D 210 / C 770 of 30. The entry
			// named outra, for title 34, is not used.
			var doTitulo = new LancamentoContabilDTO { Origem = "ProvisaoDeJuros", IdOrigem = 35, Valor = 90m };
			doTitulo.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = 770, ValorDebito = 90m });
			doTitulo.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = 210, ValorCredito = 90m });

			var lancamentos = factory.CriaBaixasDeProvisoesDeJuros(movimentacao, titulos, new[] { outra, doFinanciamento, doTitulo }, 8);
			Assert.Equal(2, lancamentos.Count);
			var lancamento = lancamentos[0];
			Assert.Equal("D 210 30,00|C 770 30,00", Linhas(lancamentos[1]));

			Assert.Equal("D 200 60,00|C 760 60,00", Linhas(lancamento));
			Assert.Equal(57, lancamento.Partidas[0].IdClienteFornecedor);
			// NumeroDocumento is the title id, and IdOrigem is movement 44, not the title as in
			// CriaBaixaDeProvisaoDeJuros.
			Assert.Equal(("BAIXA DE JUROS PROVISIONADOS TÍTULO 33 DE BANCO RURAL", "33", "BaixaDeProvisaoDeJuros", 44), (lancamento.Historico, lancamento.NumeroDocumento, lancamento.Origem, lancamento.IdOrigem.Value));
			// The date comes from the movement, the company from title 33 and the year from the
			// argument 8.
			Assert.Equal((new DateTime(2024, 6, 10), 2, 8, 60m), (lancamento.DataReferencia.Value, lancamento.IdEmpresa, lancamento.IdAnoAgricola, lancamento.Valor.Value));
		}
	}
}
