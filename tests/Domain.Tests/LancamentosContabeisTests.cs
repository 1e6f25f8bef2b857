/*
 * Checks how LancamentoContabil1Factory turns different source records into balanced accounting
 * entries, and how Valida rejects a broken entry. The sources are payable and receivable accounts,
 * advance billing, cost allocations, bank movements, raw material processing, service orders, feed
 * consumption and stock movements. Each test builds one source object and calls the matching Cria
 * overload. It then compares the entry's header fields and uses Linhas to render the partidas as
 * one string. That string pins down both the order of the lines and which side each line is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.entity;
using Domain.Estoques;
using Xunit;

namespace Domain.Tests
{
	public class LancamentosContabeisTests
	{
		/// <summary>
		/// xUnit creates a new instance of the test class for each test method, so this factory is
		/// never shared between tests.
		/// </summary>
		private readonly LancamentoContabil1Factory factory = new LancamentoContabil1Factory();

		/// <summary>
		/// A partida counts as a debit when ValorDebito has a value; otherwise it is printed as a
		/// credit with ValorCredito. string.Format with no provider uses the current culture, so
		/// the expected strings with a comma separator, such as "480,00", assume a culture that
		/// writes decimals with a comma.
		/// </summary>
		internal static string Linhas(LancamentoContabilBO lancamento)
		{
			return string.Join("|", lancamento.Partidas.Select(p => string.Format("{0} {1} {2:0.00}", p.ValorDebito.HasValue ? "D" : "C", p.IdContaContabil, p.ValorDebito ?? p.ValorCredito)));
		}

		/// <summary>
		/// The template entry is balanced, with both partidas equal to valor. It also carries an Id
		/// and a TimeStamp, so the tests can see that the factory drops the template's identity
		/// instead of copying it.
		/// </summary>
		private static LancamentoContabilDTO Modelo(string historico, decimal valor)
		{
			var modelo = new LancamentoContabilDTO { Id = 7, TimeStamp = new byte[] { 1 }, Historico = historico, IdEmpresa = 2, IdAnoAgricola = 8, Origem = "ContaAPagar", Valor = valor };
			modelo.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = 600, IdCentroDeCustos = 41, ValorDebito = valor });
			modelo.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = 200, IdClienteFornecedor = 55, ValorCredito = valor });
			return modelo;
		}

		[Fact]
		public void CriaLancamentoDaContaAPagarAPartirDoModelo()
		{
			// ValorPrincipal is 500 while the template partidas carry 480, which lets the test
			// tell the header value apart from the copied line values.
			var conta = new ContaAPagar { Id = 33, DataEmissao = new DateTime(2024, 2, 1), DataVencimento = new DateTime(2024, 3, 15), ValorPrincipal = 500m };

			var lancamento = factory.Cria(Modelo("COMPRA DE ADUBO VENCIMENTO 10/01/2024", 480m), conta);

			// The "VENCIMENTO 10/01/2024" text in the template history is replaced by the
			// account's due date in dd/MM/yyyy form. The other header fields come from the
			// account: Id 33, issue date and 500, while the partidas keep the template's 480.
			Assert.Equal("COMPRA DE ADUBO VENCIMENTO 15/03/2024", lancamento.Historico);
			Assert.Null(lancamento.TimeStamp);
			Assert.Equal(new DateTime(2024, 2, 1), lancamento.DataReferencia);
			Assert.Equal(33, lancamento.IdOrigem);
			Assert.Equal(500m, lancamento.Valor);
			Assert.Equal((2, 8, "ContaAPagar"), (lancamento.IdEmpresa, lancamento.IdAnoAgricola, lancamento.Origem));
			Assert.Equal("D 600 480,00|C 200 480,00", Linhas(lancamento));
			// Cost center and supplier ids are copied from the template partidas onto the new
			// lines.
			Assert.Equal((41, 55), (lancamento.Partidas[0].IdCentroDeCustos, lancamento.Partidas[1].IdClienteFornecedor));
		}

		[Fact]
		public void CriaLancamentoDaContaAReceberAPartirDoModelo()
		{
			var conta = new ContaAReceber { Id = 34, DataEmissao = new DateTime(2024, 4, 2), DataVencimento = new DateTime(2024, 5, 20), ValorPrincipal = 900m };

			var lancamento = factory.Cria(Modelo("VENDA DE SOJA", 900m), conta);

			// When the template history has no due date, " VENCIMENTO " plus the due date is
			// appended to it.
			Assert.Equal("VENDA DE SOJA VENCIMENTO 20/05/2024", lancamento.Historico);
			Assert.Null(lancamento.TimeStamp);
			Assert.Equal((new DateTime(2024, 4, 2), 34, 900m), (lancamento.DataReferencia.Value, lancamento.IdOrigem.Value, lancamento.Valor.Value));
			Assert.Equal("D 600 900,00|C 200 900,00", Linhas(lancamento));
		}

		/// <summary>
		/// Only the smaller of ValorTotal and the advance balance is offset. With 1000 against a
		/// balance of 600, the entry is 600; with 400 against 600, it is 400.
		/// </summary>
		[Theory]
		[InlineData(1000, 600, "D 150 600,00|C 300 600,00")]
		[InlineData(400, 600, "D 150 400,00|C 300 400,00")]
		public void CriaCompensacaoDeFaturamentoAntecipadoAteOSaldo(int valorTotal, int saldo, string linhas)
		{
			var faturavel = new FaturavelDTO { Id = 9, IdEmpresa = 2, IdSacado = 55, IdContaDeReceita = 300, IdUnidadeDeNegocio = 4, ValorTotal = valorTotal, SaldoFaturamentoAntecipado = saldo };

			// The second argument becomes IdAnoAgricola and the third is the debited account; the
			// credit goes to the billable item's revenue account 300.
			var lancamento = factory.Cria(faturavel, 8, 150);

			Assert.Equal(linhas, Linhas(lancamento));
			// The sacado 55 is placed on the debit line and the business unit 4 on the credit
			// line.
			Assert.Equal((55, 4), (lancamento.Partidas[0].IdClienteFornecedor.Value, lancamento.Partidas[1].IdUnidadeDeNegocios.Value));
			Assert.Equal((DateTime.Today, 9, 2, 8), (lancamento.DataReferencia.Value, lancamento.IdOrigem.Value, lancamento.IdEmpresa, lancamento.IdAnoAgricola));
			Assert.Equal(("Compensação Fat. Antecipado", "COMPENSAÇÃO DE FATURAMENTO ANTECIPADO DE SERVIÇOS"), (lancamento.Origem, lancamento.Historico));
		}

		[Fact]
		public void CriaRateioPorContratoSemContratosDeValorZero()
		{
			var rateio = new RateioPorContratoDTO { DataDeReferencia = new DateTime(2024, 6, 30), IdAnoAgricola = 8, IdEmpresa = 2, IdCentroDeCustos = 5, IdUnidadeDeNegocio = 6, ContaDeOrigem = new ContaContabilDTO { Id = 400 }, ValorARatear = 900m };
			rateio.Contratos.Add(new RateioPorContratoDTO.Contrato { IdContrato = 11, IdUnidadeDeNegocio = 7, Valor = 600m });
			rateio.Contratos.Add(new RateioPorContratoDTO.Contrato { IdContrato = 12, IdUnidadeDeNegocio = 8, Valor = 0m });
			rateio.Contratos.Add(new RateioPorContratoDTO.Contrato { IdContrato = 13, IdUnidadeDeNegocio = 9, Valor = 300m });

			// The origin account 400 is credited first for the whole 900. One debit on the same
			// account then follows for each contract with a nonzero value, so contract 12, with 0,
			// produces no line.
			var lancamento = factory.Cria(rateio);

			Assert.Equal("C 400 900,00|D 400 600,00|D 400 300,00", Linhas(lancamento));
			Assert.Equal(new int?[] { 5, null, null }, lancamento.Partidas.Select(p => p.IdCentroDeCustos));
			Assert.Equal(new int?[] { null, 11, 13 }, lancamento.Partidas.Select(p => p.IdVinculo));
			Assert.Equal("Contrato de serviços", lancamento.Partidas[2].TipoDeVinculo);
			// The input date has an unspecified Kind, yet the entry's reference date comes out as
			// UTC.
			Assert.Equal((900m, "Rateio", DateTimeKind.Utc), (lancamento.Valor.Value, lancamento.Origem, lancamento.DataReferencia.Value.Kind));
		}

		[Fact]
		public void CriaRateioPorPercentagemComORestoDoArredondamentoNaUltimaLinha()
		{
			// The percentages add up to exactly 100.
			var rateio = new RateioDTO { DataDeReferencia = new DateTime(2024, 6, 30), IdAnoAgricola = 8, IdEmpresa = 2, IdCentroDeCustos = 5 };
			rateio.Destinos.Add(new RateioDTO.Destino { TipoDeDestino = 1, IdDestino = 21, IdUnidadeDeNegocio = 6, Percentagem = 33.33m });
			rateio.Destinos.Add(new RateioDTO.Destino { TipoDeDestino = 2, IdDestino = 31, IdUnidadeDeNegocio = 6, Percentagem = 33.33m });
			rateio.Destinos.Add(new RateioDTO.Destino { TipoDeDestino = 1, IdDestino = 22, IdUnidadeDeNegocio = 7, Percentagem = 33.34m });

			var lancamento = factory.Cria(rateio, new RateioDTO.Origem { IdContaContabil = 500, ValorARatear = 10m });

			// 10 × 33.33% = 3.333, which rounds to 3.33 for each of the first two lines. The last
			// line gets the remainder, 10 − 6.66 = 3.34, so the debits always add up to the 10
			// credited. Applying 33.34% directly would give 3.334 → 3.33.
			Assert.Equal("C 500 10,00|D 500 3,33|D 500 3,33|D 500 3,34", Linhas(lancamento));
			// A destination of type 1 puts IdDestino into the cost center, while type 2 puts it
			// into IdVinculo with the service-contract link type; the credit line keeps the
			// allocation's cost center 5.
			Assert.Equal(new int?[] { 5, 21, null, 22 }, lancamento.Partidas.Select(p => p.IdCentroDeCustos));
			Assert.Equal(new int?[] { null, null, 31, null }, lancamento.Partidas.Select(p => p.IdVinculo));
			Assert.Equal(new[] { null, null, "Contrato de serviços", null }, lancamento.Partidas.Select(p => p.TipoDeVinculo));
			Assert.Equal(10m, lancamento.Valor);
		}

		[Theory]
		[InlineData("SAIDA", "C 700 250,00|D 600 200,00|D 610 50,00")]
		[InlineData("ENTRADA", "D 700 250,00|C 600 200,00|C 610 50,00")]
		public void CriaLancamentoDaMovimentacaoFinanceiraComAContaBancariaDoOutroLado(string natureza, string linhas)
		{
			// The movement has a time of 14:30, and the entry's reference date keeps only the date
			// part.
			var movimento = new LoteFinanceiroDTO.Lancamento { Id = 3, Data = new DateTime(2024, 5, 10, 14, 30, 0), Descricao = "PAGTO ENERGIA", IdAnoAgricola = 8, NumeroDoDocumento = "DOC1", Natureza = natureza, Valor = 250m };
			movimento.PartidasContabeis.Add(new LoteFinanceiroDTO.Lancamento.PartidaContabil { IdContaContabil = 600, IdCentroDeCustos = 41, IdUnidadeDeNegocios = 6, Valor = 200m });
			movimento.PartidasContabeis.Add(new LoteFinanceiroDTO.Lancamento.PartidaContabil { IdContaContabil = 610, IdUnidadeDeNegocios = 6, IdContrato = 77, Valor = 50m });

			// 2 becomes IdEmpresa and 700 is the bank account on the opposite side of the
			// classified partidas.
			var lancamento = factory.Cria(movimento, 2, 700);

			Assert.Equal(linhas, Linhas(lancamento));
			// Only the partida that carries IdContrato gets the service-contract link type; cost
			// center 41 is copied only to its own line.
			Assert.Equal(new[] { null, null, "Contrato de serviços" }, lancamento.Partidas.Select(p => p.TipoDeVinculo));
			Assert.Equal(new int?[] { null, 41, null }, lancamento.Partidas.Select(p => p.IdCentroDeCustos));
			Assert.Equal(new DateTime(2024, 5, 10), lancamento.DataReferencia);
			Assert.Equal((2, 3, "DOC1", "PAGTO ENERGIA", 250m), (lancamento.IdEmpresa, lancamento.IdOrigem.Value, lancamento.NumeroDocumento, lancamento.Historico, lancamento.Valor.Value));
		}

		[Fact]
		public void CriaLancamentoDoBeneficiamentoDaMateriaPrima()
		{
			var beneficiamento = new BeneficiamentoDTO
			{
				Id = 4,
				Data = new DateTime(2024, 7, 1),
				MateriaPrima = new ItemDeEstoqueDTO { Grupo = new GrupoDeEstoqueDTO { IdContaContabil = 800 } },
				LocalDeArmazenagemDaMateriaPrima = new BeneficiamentoDTO.LocalDeArmazenagem { IdEmpresa = 2 }
			};
			// The SAIDA movement sits in the middle of the array, yet its credit on the raw
			// material group account 800 comes first in the entry, followed by a debit on each
			// ENTRADA item's group account in array order.
			var movimentos = new[]
			{
				new MovimentoDeEstoqueDTO { Natureza = "ENTRADA", Valor = 700m, ItemDeEstoque = new ItemDeEstoqueDTO { Grupo = new GrupoDeEstoqueDTO { IdContaContabil = 810 } } },
				new MovimentoDeEstoqueDTO { Natureza = "SAIDA", Valor = 1000m, Historico = "BENEFICIAMENTO DE SEMENTE" },
				new MovimentoDeEstoqueDTO { Natureza = "ENTRADA", Valor = 300m, ItemDeEstoque = new ItemDeEstoqueDTO { Grupo = new GrupoDeEstoqueDTO { IdContaContabil = 820 } } }
			};

			var lancamento = factory.Cria(beneficiamento, movimentos, new AnoAgricolaBO { Id = 8 });

			Assert.Equal("C 800 1000,00|D 810 700,00|D 820 300,00", Linhas(lancamento));
			// The history is taken from the SAIDA movement, and the document number is
			// "Beneficiamento " followed by the processing Id.
			Assert.Equal(("BENEFICIAMENTO DE SEMENTE", "Beneficiamento 4", "Beneficiamento"), (lancamento.Historico, lancamento.NumeroDocumento, lancamento.Origem));
			// The year comes from the AnoAgricolaBO argument and the company from the raw
			// material's storage location.
			Assert.Equal((new DateTime(2024, 7, 1), 8, 2, 4, 1000m), (lancamento.DataReferencia.Value, lancamento.IdAnoAgricola, lancamento.IdEmpresa, lancamento.IdOrigem.Value, lancamento.Valor.Value));
		}

		[Fact]
		public void CriaLancamentoDaOrdemDeServicoPorAreaComORestoNaUltimaLavoura()
		{
			var ordem = new OrdemDeServicoBO
			{
				Id = 12,
				DataDeEmissao = new DateTime(2024, 10, 5),
				IdAnoAgricola = 8,
				Operacao = new OperacaoAgricolaBO { Nome = "PLANTIO" },
				Cultura = new CulturaBO { Nome = "SOJA" },
				AnoAgricola = new AnoAgricolaBO { AnoFormatado = "2024/2025" },
				Safra = "VERÃO",
				ContratoDeServico = new ContratoDeServicoAgricolaBO { IdFornecedor = 55, Fornecedor = new ClienteFornecedorDTO { IdContaFornecedor = 900 } },
				ValorPorHa = 33.333m,
				AreaTotal = 3m
			};
			// Three fields of 1 ha each, on cost centers 41 to 43; business unit 6 and company 2
			// are read through each field's cost center and field.
			foreach (var idCentro in new[] { 41, 42, 43 })
			{
				ordem.Lavouras.Add(new OrdemDeServicoBO.LavouraDaOrdem { Area = 1m, Lavoura = new Lavoura { IdEmpresa = 2, IdCentroDeCusto = idCentro, CentroDeCusto = new CentroDeCusto { IdUnidade = 6 } } });
			}

			var lancamento = factory.Cria(ordem, 700);

			// The total is 33.333 × 3 ha = 99.999, rounded to 100.00 and credited to the supplier
			// account 900. Each field gets 33.333 → 33.33, and the last gets the remainder, 100 −
			// 66.66 = 33.34.
			Assert.Equal("D 700 33,33|D 700 33,33|D 700 33,34|C 900 100,00", Linhas(lancamento));
			Assert.Equal(new int?[] { 41, 42, 43, null }, lancamento.Partidas.Select(p => p.IdCentroDeCustos));
			Assert.Equal(new int?[] { 6, 6, 6, null }, lancamento.Partidas.Select(p => p.IdUnidadeDeNegocios));
			Assert.Equal(55, lancamento.Partidas[3].IdClienteFornecedor);
			// The history is built from the operation, crop, year and safra names in that fixed
			// pattern.
			Assert.Equal("SERVIÇOS DE PLANTIO - SOJA SAFRA 2024/2025 VERÃO", lancamento.Historico);
			Assert.Equal(("OS 12", "Ordem de serviço", 2, 100m), (lancamento.NumeroDocumento, lancamento.Origem, lancamento.IdEmpresa, lancamento.Valor.Value));
		}

		[Fact]
		public void CriaLancamentoDoConsumoDeRacaoNoCentroDeCusto()
		{
			var consumo = new ConsumoDeRacaoDTO { Id = 15, DataDeReferencia = new DateTime(2024, 8, 3), IdAnoAgricola = 8, NomeDoItemDeEstoque = "RAÇÃO INICIAL", IdCentroDeCusto = 41, NomeDoCentroDeCusto = "GALPÃO 1" };
			var grupo = new GrupoDeEstoqueBO { Nome = "RAÇÕES", IdContaContabil = 810, IdCustoDespesa = 820 };
			var movimento = new MovimentoDeEstoqueBO { Valor = 350m, ItemDeEstoque = new ItemDeEstoqueBO { GrupoDeEstoque = grupo }, LocalDeArmazenagem = new LocalDeArmazenagemBO { IdEmpresa = 2 } };

			var lancamento = factory.Cria(consumo, movimento, new CentroDeCustoBO { IdUnidade = 6 });

			// The group's IdCustoDespesa 820 is debited and its stock account 810 is credited for
			// the movement value; the company comes from the storage location.
			Assert.Equal("D 820 350,00|C 810 350,00", Linhas(lancamento));
			// Only the debit line carries the consumption's cost center 41 and the business unit 6
			// of the CentroDeCustoBO passed in.
			Assert.Equal((41, 6), (lancamento.Partidas[0].IdCentroDeCustos.Value, lancamento.Partidas[0].IdUnidadeDeNegocios.Value));
			Assert.Equal("CONSUMO DE RAÇÃO INICIAL EM GALPÃO 1 NESTA DATA", lancamento.Historico);
			Assert.Equal(("15", "ConsumoDiarioDeRacao", 2, 350m), (lancamento.NumeroDocumento, lancamento.Origem, lancamento.IdEmpresa, lancamento.Valor.Value));

			// Without a cost account on the stock group, Cria throws a plain Exception that names
			// the group.
			grupo.IdCustoDespesa = null;
			var erro = Assert.Throws<Exception>(() => factory.Cria(consumo, movimento, new CentroDeCustoBO()));
			Assert.Equal("Conta de custo não definida para o grupo de estoque RAÇÕES!", erro.Message);
		}

		[Fact]
		public void CriaLancamentoDoMovimentoDeEstoqueComAContrapartida()
		{
			var movimento = new MovimentoDeEstoque { Id = 5, IdEmpresa = 2, IdAnoAgricola = 8, Valor = 400m, NumeroDocumento = "NF 10", DataReferencia = new DateTime(2024, 9, 9), Historico = "COMPRA DE DIESEL", Natureza = "ENTRADA", IdContaContabilContraPartida = 950 };
			movimento.Partidas.Add(new MovimentoDeEstoque.Partida { Id = 71, IdContaContabil = 700, IdCentroDeCusto = 41, Natureza = "CREDITO", Valor = 250m });
			movimento.Partidas.Add(new MovimentoDeEstoque.Partida { Id = 72, IdContaContabil = 710, IdCentroDeCusto = 99, Natureza = "CREDITO", Valor = 150m });

			// The cost center list is used to look up each partida's business unit: 41 maps to 6,
			// while 99 is not in the list and leaves the unit null.
			var lancamento = factory.Cria(movimento, new[] { new CentroDeCustoBO { Id = 41, IdUnidade = 6 } });

			// The movement's own partidas come first as credits. The counterpart account 950 is
			// then debited once for the movement's total 400.
			Assert.Equal("C 700 250,00|C 710 150,00|D 950 400,00", Linhas(lancamento));
			Assert.Equal(new int?[] { 6, null, null }, lancamento.Partidas.Select(p => p.IdUnidadeDeNegocios));
			// Existing partida Ids 71 and 72 are kept, and the added counterpart line starts with
			// Id 0 and IdClienteFornecedor 0 rather than null.
			Assert.Equal(new[] { 71, 72, 0 }, lancamento.Partidas.Select(p => p.Id));
			Assert.Equal(0, lancamento.Partidas[2].IdClienteFornecedor);
			Assert.Equal(("NF 10", "COMPRA DE DIESEL", "MovimentoDeEstoque", 5, 400m), (lancamento.NumeroDocumento, lancamento.Historico, lancamento.Origem, lancamento.IdOrigem.Value, lancamento.Valor.Value));
		}

		[Fact]
		public void ValidaRecusaLancamentoDesbalanceadoOuSemConta()
		{
			// 600 of billing against a 600 balance gives a balanced entry that Valida accepts.
			var lancamento = factory.Cria(new FaturavelDTO { IdContaDeReceita = 300, ValorTotal = 600m, SaldoFaturamentoAntecipado = 600m }, 8, 150);
			lancamento.Valida();

			// Lowering the credit leaves the credits at 500 against an entry value of 600, and the
			// message shows both with two decimals.
			lancamento.Partidas[1].ValorCredito = 500m;
			var erro = Assert.Throws<Exception>(() => lancamento.Valida());
			Assert.Equal("O total dos créditos (500,00) difere do valor do lançamento (600,00)!", erro.Message);

			// The credit is restored first so that the missing-account rule is the one that fails;
			// an account id of 0 counts as missing.
			lancamento.Partidas[1].ValorCredito = 600m;
			lancamento.Partidas[0].IdContaContabil = 0;
			erro = Assert.Throws<Exception>(() => lancamento.Valida());
			Assert.Equal("Há partida sem conta contábil!", erro.Message);
		}
	}
}
