/*
 * Tests LancamentoContabil1Factory on entries for romaneios (harvest into stock, transfers between
 * warehouses, shipments to cost of goods sold, freight bills), on service invoice revenue and
 * taxes, and on exchange variation still to be realized on payables and receivables. The romaneio
 * tests share NovoRomaneio and AssertCabecalhoDoRomaneio, so their headers are checked the same
 * way. The invoice tests start from Nota and add taxes, revenues and account rules that decide
 * units, contracts and splits. Expected postings are compared through Linhas, imported from
 * LancamentosContabeisTests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.entity;
using Domain.Estoques;
using Infra.Type;
using Xunit;
using static Domain.Tests.LancamentosContabeisTests;

namespace Domain.Tests
{
	public class LancamentosContabeisRomaneioENotaTests
	{
		private readonly LancamentoContabil1Factory factory = new LancamentoContabil1Factory();

		private static Romaneio NovoRomaneio()
		{
			// The exit time of 15:00 lets the header check show that DataReferencia is cut down to
			// the date.
			return new Romaneio { Id = 60, DataDaSaida = new DateTime(2024, 3, 1, 15, 0, 0), NumeroNotaFiscalOrigem = "101", NumeroNotaFiscalDestino = "202", IdAnoAgricola = 8 };
		}

		private static void AssertCabecalhoDoRomaneio(LancamentoContabilBO lancamento, int idEmpresa, decimal valor)
		{
			// NumeroDocumento combines the origin and destination invoice numbers of the romaneio.
			Assert.Equal((new DateTime(2024, 3, 1), "ORIGEM: NF 101, DESTINO: NF 202", "Romaneio", 60), (lancamento.DataReferencia.Value, lancamento.NumeroDocumento, lancamento.Origem, lancamento.IdOrigem.Value));
			Assert.Equal((8, idEmpresa, valor), (lancamento.IdAnoAgricola, lancamento.IdEmpresa, lancamento.Valor.Value));
		}

		[Fact]
		public void CriaEntradaDaColheitaNoEstoque()
		{
			var entrada = new MovimentoDeEstoqueDTO { Historico = "ENTRADA DE SOJA", Valor = 5000m };

			// A harvest credits the crop-in-formation account 830 and debits stock 810. The
			// company comes from the field.
			var lancamento = factory.Cria(NovoRomaneio(), entrada, new GrupoDeEstoqueBO { IdContaContabil = 810 }, new Lavoura { IdEmpresa = 2 }, new CulturaBO { IdContaCulturasEmFormacao = 830 });

			Assert.Equal("C 830 5000,00|D 810 5000,00", Linhas(lancamento));
			Assert.Equal("ENTRADA DE SOJA", lancamento.Historico);
			AssertCabecalhoDoRomaneio(lancamento, 2, 5000m);
		}

		[Fact]
		public void CriaTransferenciaEntreArmazensNaMesmaConta()
		{
			var saida = new MovimentoDeEstoqueDTO { Historico = "TRANSFERÊNCIA DE SOJA", Valor = 4200m };

			// Without a crop, both sides use the group account 810 and the entry is flagged as a
			// balance transfer. The company comes from the warehouse.
			var lancamento = factory.Cria(NovoRomaneio(), saida, new GrupoDeEstoqueBO { IdContaContabil = 810 }, new LocalDeArmazenagemBO { IdEmpresa = 3 });

			Assert.Equal("C 810 4200,00|D 810 4200,00", Linhas(lancamento));
			Assert.True(lancamento.IsTransferenciaDeSaldo);
			Assert.Equal("TRANSFERÊNCIA DE SOJA", lancamento.Historico);
			AssertCabecalhoDoRomaneio(lancamento, 3, 4200m);
		}

		[Fact]
		public void CriaEmbarqueDoEstoqueParaOCmvNaUnidadeDoArmazem()
		{
			var saida = new MovimentoDeEstoqueDTO { Historico = "EMBARQUE DE SOJA", Valor = 3100m };

			// With a crop, stock is credited and cost of goods sold 840 is debited, and only the
			// debit carries the warehouse's unit 6.
			var lancamento = factory.Cria(NovoRomaneio(), saida, new GrupoDeEstoqueBO { IdContaContabil = 810 }, new LocalDeArmazenagemBO { IdEmpresa = 3, IdUnidadeDeNegocio = 6 }, new CulturaBO { IdContaCmv = 840 });

			Assert.Equal("C 810 3100,00|D 840 3100,00", Linhas(lancamento));
			Assert.Equal(new int?[] { null, 6 }, lancamento.Partidas.Select(p => p.IdUnidadeDeNegocios));
			Assert.False(lancamento.IsTransferenciaDeSaldo);
			AssertCabecalhoDoRomaneio(lancamento, 3, 3100m);
		}

		/// <summary>
		/// Value = weight × 1.25. With a final destination weight of 29400: deducting gives 29400 ×
		/// 1.25 = 36750, otherwise destination weight 29800 gives 37250. With 0: deducting uses
		/// final origin weight 29500 = 36875, otherwise origin weight 30000 = 37500.
		/// </summary>
		[Theory]
		[InlineData(29400, true, "36750,00")]
		[InlineData(29400, false, "37250,00")]
		[InlineData(0, true, "36875,00")]
		[InlineData(0, false, "37500,00")]
		public void CriaEmbarqueDaLavouraPeloPesoDePauta(int pesoFinalDestino, bool deduzirDescontos, string valor)
		{
			var romaneio = NovoRomaneio();
			romaneio.PesoLiquidoOrigem = 30000;
			romaneio.PesoLiquidoFinalOrigem = 29500;
			romaneio.PesoLiquidoDestino = 29800;
			romaneio.PesoLiquidoFinalDestino = pesoFinalDestino;
			romaneio.PrecoDePauta = 1.25m;
			romaneio.NomeDoItemDeEstoque = "SOJA";
			romaneio.CaptionDoLocalDeOrigem = "TALHÃO 3";
			romaneio.NomeDoCliente = "TRADING";
			romaneio.NomeDoLocalDeDestino = "PORTO";

			var lancamento = factory.Cria(romaneio, new ItemDeEstoqueBO { DeduzirDescontos = deduzirDescontos }, new Lavoura { IdEmpresa = 2, IdUnidadeDeNegocio = 6 }, new CulturaBO { IdContaCulturasEmFormacao = 830, IdContaCmv = 840 });

			Assert.Equal("C 830 " + valor + "|D 840 " + valor, Linhas(lancamento));
			Assert.Equal(6, lancamento.Partidas[1].IdUnidadeDeNegocios);
			// The historico shows 29500 Kg in all four cases.
			Assert.Equal("EMBARQUE DE 29500 Kg DE SOJA DE TALHÃO 3 PARA TRADING PORTO (CUSTO R$ 1,25/Kg)", lancamento.Historico);
			AssertCabecalhoDoRomaneio(lancamento, 2, decimal.Parse(valor));
		}

		[Fact]
		public void CriaConhecimentoDeFreteCreditandoATransportadora()
		{
			var romaneio = NovoRomaneio();
			romaneio.NumeroDoConhecimento = "CT-9";
			romaneio.NomeDaTransportadora = "TRANSPORTES SUL";
			romaneio.IdTransportadora = 70;
			romaneio.IdProdutor = 4;
			// The net freight of 1200 is the sum of the two debits, 800 + 400.
			romaneio.ValorLiquidoFrete = 1200m;
			romaneio.DebitosDoFrete.Add(new Romaneio.DebitoDoFrete { IdContaContabil = 850, IdCentroDeCustos = 41, IdUnidadeDeNegocios = 6, ValorDebito = 800m });
			romaneio.DebitosDoFrete.Add(new Romaneio.DebitoDoFrete { IdContaContabil = 850, IdCentroDeCustos = 42, IdUnidadeDeNegocios = 6, ValorDebito = 400m });
			var transportadora = new ClienteFornecedorDTO { IdContaFornecedor = 910 };

			var lancamento = factory.Cria(romaneio, new LocalDeArmazenagemBO { IdEmpresa = 3 }, transportadora);

			// The carrier's supplier account 910 is credited with carrier id 70, and each freight
			// debit keeps its own center.
			Assert.Equal("C 910 1200,00|D 850 800,00|D 850 400,00", Linhas(lancamento));
			Assert.Equal(new int?[] { 70, null, null }, lancamento.Partidas.Select(p => p.IdClienteFornecedor));
			Assert.Equal(new int?[] { null, 41, 42 }, lancamento.Partidas.Select(p => p.IdCentroDeCustos));
			Assert.Equal(("CTRC CT-9 DE TRANSPORTES SUL", "CT-9", "FreteDeGraos", 3, 1200m), (lancamento.Historico, lancamento.NumeroDocumento, lancamento.Origem, lancamento.IdEmpresa, lancamento.Valor.Value));
			// With no warehouse, the company falls back to the romaneio's IdProdutor 4.
			Assert.Equal(4, factory.Cria(romaneio, null, transportadora).IdEmpresa);
		}

		private static NotaFiscalDeServicos Nota()
		{
			// Issued at 10:00; the revenue test expects DataReferencia at midnight with Kind Utc.
			return new NotaFiscalDeServicos { Id = 90, NumeroDaNota = 1234, DataDeEmissao = new DateTime(2024, 4, 30, 10, 0, 0), NomeDoCliente = "COOP AGRO", IdCliente = 55, IdEmpresa = 2, IdAnoAgricola = 8, ValorTotalBruto = 1000m };
		}

		[Fact]
		public void CriaReceitaDaNotaDeServicosComRetencoesEReceitasAgrupadas()
		{
			var nota = Nota();
			nota.ValorDescontoIncondicionado = 20m;
			nota.ValorTotalLiquido = 930m;
			nota.Impostos.Add(new ImpostoSobreNotaFiscal { IdImposto = 1, NomeDoImposto = "ISS", ValorRetido = 50m });
			// Deleted taxes and taxes with zero withheld produce no line, so only ISS reaches
			// account 160.
			nota.Impostos.Add(new ImpostoSobreNotaFiscal { IdImposto = 2, NomeDoImposto = "IR", ValorRetido = 15m, State = State.Deleted });
			nota.Impostos.Add(new ImpostoSobreNotaFiscal { IdImposto = 3, NomeDoImposto = "PIS", ValorRetido = 0m });
			// The two revenues on account 300, unit 4 and contract 11 are grouped: 500 + 200 =
			// 700.
			nota.Receitas.Add(new NotaFiscalDeServicos.Receita { IdContaContabil = 300, IdUnidadeDeNegocio = 4, IdContrato = 11, Valor = 500m });
			nota.Receitas.Add(new NotaFiscalDeServicos.Receita { IdContaContabil = 310, IdUnidadeDeNegocio = 5, Valor = 280m });
			nota.Receitas.Add(new NotaFiscalDeServicos.Receita { IdContaContabil = 300, IdUnidadeDeNegocio = 4, IdContrato = 11, Valor = 200m });
			var impostos = new Dictionary<int, Imposto> { { 1, new Imposto { IdContaContabilRetencao = 160 } } };
			var contas = new Dictionary<int, ContaContabilBO> { { 300, new ContaContabilBO { ExigeUnidadeDeNegocios = true } }, { 310, new ContaContabilBO() } };

			var lancamento = factory.CriaLancamentoDeReceita(nota, new ClienteFornecedorDTO { IdContaCliente = 150 }, impostos, contas);

			// The client is debited with net 930, and withholding adds 50. Valor 980 is 1000 gross
			// minus 20 discount, matching both totals.
			Assert.Equal("D 150 930,00|D 160 50,00|C 300 700,00|C 310 280,00", Linhas(lancamento));
			// Account 300 requires units, and its line carries client 0 instead of 55.
			Assert.Equal(new int?[] { 55, null, 0, 55 }, lancamento.Partidas.Select(p => p.IdClienteFornecedor));
			// Only account 300, which requires units, keeps unit 4; account 310 drops its unit 5.
			Assert.Equal(new int?[] { null, null, 4, null }, lancamento.Partidas.Select(p => p.IdUnidadeDeNegocios));
			Assert.Equal((11, "Contrato de serviços"), (lancamento.Partidas[2].IdVinculo.Value, lancamento.Partidas[2].TipoDeVinculo));
			Assert.Equal(("SERVIÇOS PRESTADOS A COOP AGRO NF 1234", "NF 1234", "NotaFiscalDeServicosReceita"), (lancamento.Historico, lancamento.NumeroDocumento, lancamento.Origem));
			Assert.Equal((new DateTime(2024, 4, 30), DateTimeKind.Utc, 90, 980m), (lancamento.DataReferencia.Value, lancamento.DataReferencia.Value.Kind, lancamento.IdOrigem.Value, lancamento.Valor.Value));
			lancamento.Valida();
		}

		[Fact]
		public void ReceitaDaNotaExigeContaDoClienteEContaDaRetencao()
		{
			var nota = Nota();
			nota.Impostos.Add(new ImpostoSobreNotaFiscal { IdImposto = 1, NomeDoImposto = "ISS", ValorRetido = 50m });
			var impostos = new Dictionary<int, Imposto> { { 1, new Imposto() } };
			var contas = new Dictionary<int, ContaContabilBO>();

			// A client without IdContaCliente throws before the taxes are looked at.
			var erro = Assert.Throws<Exception>(() => factory.CriaLancamentoDeReceita(nota, new ClienteFornecedorDTO(), impostos, contas));
			Assert.Equal("Cliente sem vinculação a conta contábil. Verificar cadastro!", erro.Message);

			// A tax whose entry lacks IdContaContabilRetencao throws, naming the tax.
			erro = Assert.Throws<Exception>(() => factory.CriaLancamentoDeReceita(nota, new ClienteFornecedorDTO { IdContaCliente = 150 }, impostos, contas));
			Assert.Equal("A conta para débito da retenção de ISS não foi definida no cadastro de impostos!", erro.Message);
		}

		[Fact]
		public void CriaImpostosDaNotaRepartidosPelasReceitasComORestoNoUltimoDebito()
		{
			// The revenues are 500 each, so every tax is split in halves across them.
			var nota = Nota();
			nota.Receitas.Add(new NotaFiscalDeServicos.Receita { IdContaContabil = 300, IdUnidadeDeNegocio = 4, IdContrato = 11, Valor = 500m });
			nota.Receitas.Add(new NotaFiscalDeServicos.Receita { IdContaContabil = 310, IdUnidadeDeNegocio = 5, Valor = 500m });
			nota.Impostos.Add(new ImpostoSobreNotaFiscal { IdImposto = 1, NomeDoImposto = "ISS", ValorDevido = 50m });
			nota.Impostos.Add(new ImpostoSobreNotaFiscal { IdImposto = 2, NomeDoImposto = "PIS", ValorDevido = 6.25m });
			nota.Impostos.Add(new ImpostoSobreNotaFiscal { IdImposto = 3, NomeDoImposto = "IR", ValorDevido = 0m });
			nota.Impostos.Add(new ImpostoSobreNotaFiscal { IdImposto = 4, NomeDoImposto = "CSLL", ValorDevido = 9m, State = State.Deleted });
			var impostos = new Dictionary<int, Imposto>
			{
				{ 1, new Imposto { IdContaContabilDebito = 500, IdContaContabilCredito = 510 } },
				{ 2, new Imposto { IdContaContabilDebito = 520, IdContaContabilCredito = 530 } }
			};
			var contas = new Dictionary<int, ContaContabilBO> { { 500, new ContaContabilBO { ExigeUnidadeDeNegocios = true } }, { 520, new ContaContabilBO { ExigeCentroDeCustos = true, ExigeUnidadeDeNegocios = true } } };

			var lancamento = factory.CriaLancamentoDeImpostos(nota, impostos, contas);

			// PIS 6,25 / 2 = 3,125 rounds to 3,12, and the remainder 3,13 goes on the last debit.
			// Each tax gets one credit for its full amount.
			Assert.Equal("D 500 25,00|D 500 25,00|D 520 3,12|D 520 3,13|C 510 50,00|C 530 6,25", Linhas(lancamento));
			Assert.Equal(new int?[] { 4, 5, 4, 5, null, null }, lancamento.Partidas.Select(p => p.IdUnidadeDeNegocios));
			// Debits tied to the first revenue carry its contract 11; credits carry none.
			Assert.Equal(new int?[] { 11, null, 11, null, null, null }, lancamento.Partidas.Select(p => p.IdVinculo));
			Assert.Equal(new[] { "Contrato de serviços", null, "Contrato de serviços", null, null, null }, lancamento.Partidas.Select(p => p.TipoDeVinculo));
			// Valor 56,25 is 50 + 6,25; the zero IR and the deleted CSLL add nothing.
			Assert.Equal(("IMPOSTOS SOBRE SERVIÇOS PRESTADOS A COOP AGRO NF 1234", "NotaFiscalDeServicosImpostos", 56.25m), (lancamento.Historico, lancamento.Origem, lancamento.Valor.Value));
			lancamento.Valida();
		}

		/// <summary>
		/// Builds a two-line title entry: account 600 against idConta. The debito flag decides
		/// whether idConta is the debit side.
		/// </summary>
		private static LancamentoContabilDTO LancamentoDoTitulo(int idConta, bool debito, decimal valor)
		{
			var lancamento = new LancamentoContabilDTO();
			lancamento.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = 600, ValorDebito = debito ? null : valor, ValorCredito = debito ? valor : null });
			lancamento.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = idConta, ValorDebito = debito ? valor : null, ValorCredito = debito ? null : valor });
			return lancamento;
		}

		private static Dictionary<string, ContaContabilBO> ContasDeVariacao()
		{
			return new Dictionary<string, ContaContabilBO>
			{
				{ "CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL", new ContaContabilBO { Id = 970 } },
				{ "CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL", new ContaContabilBO { Id = 980 } }
			};
		}

		/// <summary>
		/// Payable: 300 - 100 = 200 is an expense debited to 970 against the principal account 200.
		/// 100 - 250 = -150 flips to an income credit of 150 on 980.
		/// </summary>
		[Theory]
		[InlineData(300, 100, "D 970 200,00|C 200 200,00")]
		[InlineData(100, 250, "C 980 150,00|D 200 150,00")]
		public void CriaVariacaoCambialARealizarDaContaAPagarNaContaDoPrincipal(int variacao, int variacaoPaga, string linhas)
		{
			var conta = new ContaAPagar { Id = 33, IdEmpresa = 2, IdAnoAgricola = 8, IdFornecedor = 55, NomeDoFornecedor = "AGRO SUL", NumeroDocumento = "NF 77", ValorPrincipal = 1000m, ValorDaVariacaoCambial = variacao, ValorDaVariacaoCambialPaga = variacaoPaga, LancamentoContabil = LancamentoDoTitulo(200, false, 1000m) };

			var lancamento = factory.CriaLancamentoDeVariacaoCambialARealizar(conta, ContasDeVariacao());

			Assert.Equal(linhas, Linhas(lancamento));
			// The supplier is set only on the line of the title's principal account.
			Assert.Equal(new int?[] { null, 55 }, lancamento.Partidas.Select(p => p.IdClienteFornecedor));
			Assert.Equal("VARIAÇÃO CAMBIAL A REALIZAR REF.CONTA A PAGAR A AGRO SUL NF 77", lancamento.Historico);
			Assert.Equal((DateTime.Today, 33, 2, "NF 77", "Variação cambial de conta a pagar"), (lancamento.DataReferencia.Value, lancamento.IdOrigem.Value, lancamento.IdEmpresa, lancamento.NumeroDocumento, lancamento.Origem));
			// Valor is the absolute difference between variation and paid variation.
			Assert.Equal((decimal)Math.Abs(variacao - variacaoPaga), lancamento.Valor.Value);
		}

		[Fact]
		public void CriaVariacaoCambialARealizarDaContaAReceberNaContaDoPrincipal()
		{
			// The receivable's principal account 150 is the debit side of its title entry, and
			// that account receives the 120 against income 980.
			var conta = new ContaAReceber { Id = 34, IdEmpresa = 2, IdAnoAgricola = 8, IdCliente = 56, NomeDoCliente = "TRADING", NumeroDocumento = "FAT 5", ValorPrincipal = 1000m, ValorDaVariacaoCambialAReceber = 120m, LancamentoContabil = LancamentoDoTitulo(150, true, 1000m) };

			var lancamento = factory.CriaLancamentoDeVariacaoCambialARealizar(conta, ContasDeVariacao());

			Assert.Equal("C 980 120,00|D 150 120,00", Linhas(lancamento));
			Assert.Equal(56, lancamento.Partidas[1].IdClienteFornecedor);
			Assert.Equal("VARIAÇÃO CAMBIAL A REALIZAR REF.CONTA A RECEBER DE TRADING FAT 5", lancamento.Historico);
			Assert.Equal((DateTime.Today, 34, "Variação cambial de conta a receber", 120m), (lancamento.DataReferencia.Value, lancamento.IdOrigem.Value, lancamento.Origem, lancamento.Valor.Value));
		}
	}
}
