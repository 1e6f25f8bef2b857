/*
 * Checks ContaAReceberBO's derived amounts, its two ways of recording a receipt, its deletion
 * rules, and the accounting entry built for a receipt. Computed properties must keep Valor equal
 * to ValorRecebido plus SaldoAReceber. ContabilizaBaixa reads the receivable's original entry, the
 * client and parameterized accounts through an NSubstitute IRepositorio set on the receivable. The
 * helper Titulo wires those lookups so each test only configures the accounts it needs.
 */
using System;
using System.Linq;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.Vendas;
using NSubstitute;
using Xunit;

namespace Domain.Tests
{
	public class ContasAReceberEAPagarContaAReceberBOTests
	{
		[Fact]
		public void CalculaValoresSeparaOTotalEmRecebidoESaldo()
		{
			var titulo = new ContaAReceberBO
			{
				ValorPrincipal = 1000m, ValorPrincipalRecebido = 400m,
				ValorDosDescontosAplicados = 20m, ValorDosDescontosAAplicar = 30m,
				ValorDaMultaRecebida = 10m, ValorDaMultaAReceber = 5m,
				ValorDosJurosRecebidos = 8m, ValorDosJurosAReceber = 2m,
				ValorDaVariacaoCambial = 12m, ValorDaVariacaoCambialRecebida = 4m
			};

			// 1000 − (20 + 30) + (10 + 5) + (8 + 2) + 12 = 987.
			Assert.Equal(987m, titulo.Valor);
			// Only the received or applied parts count: 400 − 20 + 10 + 8 + 4 = 402.
			Assert.Equal(402m, titulo.ValorRecebido);
			// 987 − 402 = 585, which is also the pending parts: 600 − 30 + 5 + 2 + 8.
			Assert.Equal(585m, titulo.SaldoAReceber);
			Assert.Equal(600m, titulo.ValorPrincipalAReceber);
			Assert.Equal(8m, titulo.ValorDaVariacaoCambialAReceber);
			Assert.Equal(50m, titulo.ValorDosDescontos);
		}

		[Fact]
		public void BaixaSomaORecebidoAoPrincipalRecebido()
		{
			// The pending interest of 10 should still be owed after the receipt.
			var titulo = new ContaAReceberBO { ValorPrincipal = 1000m, ValorDosJurosAReceber = 10m };

			// Baixa puts the whole amount received onto principal.
			titulo.Baixa(new RecebimentoDeTitulo { DataRecebimento = new DateTime(2024, 3, 15), ValorRecebido = 400m });

			Assert.Equal(400m, titulo.ValorPrincipalRecebido);
			Assert.Equal(400m, titulo.ValorRecebido);
			// 600 principal left plus 10 interest.
			Assert.Equal(610m, titulo.SaldoAReceber);
			Assert.Equal(new DateTime(2024, 3, 15), titulo.DataDoUltimoRecebimento);
		}

		[Fact]
		public void AtualizaAbateOsPendentesESomaOsRecebidos()
		{
			var titulo = new ContaAReceberBO
			{
				ValorPrincipal = 1000m, ValorDosDescontosAAplicar = 30m, ValorDaMultaAReceber = 15m,
				ValorDosJurosAReceber = 10m, ValorDeOutrosAcrescimosAReceber = 6m, ValorDaVariacaoCambial = 12m
			};

			// A partial receipt whose discount of 40 exceeds the pending discount of 30.
			titulo.Atualiza(new RecebimentoDeTituloBO
			{
				DataRecebimento = new DateTime(2024, 4, 2), ValorPrincipal = 600m, ValorDosDescontos = 40m,
				ValorDaMulta = 5m, ValorDosJuros = 10m, ValorDeOutrosAcrescimos = 2m, ValorDaVariacaoCambial = 12m
			});

			// The pending discount drops to 0 rather than −10, and the total discount becomes the
			// 40 actually applied.
			Assert.Equal(0m, titulo.ValorDosDescontosAAplicar);
			Assert.Equal(40m, titulo.ValorDosDescontos);
			// Multa 15 − 5 = 10, juros 10 − 10 = 0 and other additions 6 − 2 = 4.
			Assert.Equal(10m, titulo.ValorDaMultaAReceber);
			Assert.Equal(0m, titulo.ValorDosJurosAReceber);
			Assert.Equal(4m, titulo.ValorDeOutrosAcrescimosAReceber);
			Assert.Equal(600m - 40m + 5m + 10m + 2m + 12m, titulo.ValorRecebido);
			// Principal 1000 − 600 = 400, plus multa 10 and other additions 4; the variation of 12
			// was fully received.
			Assert.Equal(400m + 10m + 4m, titulo.SaldoAReceber);
			// Valor = 1000 − 40 + 15 + 10 + 6 + 12 = 1003 = 589 + 414.
			Assert.Equal(titulo.Valor, titulo.ValorRecebido + titulo.SaldoAReceber);
			Assert.Equal(new DateTime(2024, 4, 2), titulo.DataDoUltimoRecebimento);
		}

		[Fact]
		public void ValidaParaExclusaoAceitaTituloAvulsoSemRecebimento()
		{
			// Passing means no exception was thrown.
			new ContaAReceberBO { Id = 7, ValorPrincipal = 100m }.ValidaParaExclusao();
		}

		/// <summary>
		/// A receipt is reported first even with an invoice or origin set. Otherwise an invoice
		/// link wins, and an "NF Saída" origin without an invoice gets the invoice-note message.
		/// </summary>
		[Theory]
		[InlineData(10, null, null, "O título 7 já foi recebido!")]
		[InlineData(10, 3, "NF Saída", "O título 7 já foi recebido!")]
		[InlineData(0, 3, "NF Saída", "O título 7 deve ser excluído através da respectiva fatura!")]
		[InlineData(0, null, "NF Saída", "O título 7 deve ser excluído através da respectiva nota fiscal-fatura!")]
		public void ValidaParaExclusaoRecusaTituloRecebidoOuVinculado(int recebido, int? idFatura, string origem, string mensagem)
		{
			var titulo = new ContaAReceberBO { Id = 7, ValorPrincipal = 100m, ValorPrincipalRecebido = recebido, IdFatura = idFatura, Origem = origem };

			Assert.Equal(mensagem, Assert.Throws<Exception>(() => titulo.ValidaParaExclusao()).Message);
		}

		private static ContaContabilBO Conta(int id) => new ContaContabilBO { Id = id };

		/// <summary>
		/// The original entry debits 300 and 700 to client 5 and credits 1000. It is keyed "Fatura"
		/// plus the invoice id when one is given, else "ContasAReceber" plus the receivable id
		/// 1234.
		/// </summary>
		private static (ContaAReceberBO, IRepositorio) Titulo(int? idFatura = null)
		{
			var repositorio = Substitute.For<IRepositorio>();
			var lancamento = new LancamentoContabilBO { IdAnoAgricola = 2024, Valor = 1000m };
			lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 110, IdClienteFornecedor = 5, ValorDebito = 300m });
			lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 120, IdClienteFornecedor = 5, ValorDebito = 700m });
			lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 310, ValorCredito = 1000m });
			repositorio.LancamentosContabeis.Consulta(idFatura.HasValue ? "Fatura" : "ContasAReceber", idFatura ?? 1234).Returns(lancamento);
			repositorio.ClientesFornecedores.Consulta(5).Returns(new ClienteFornecedorBO { Nome = "AGRO SUL" });
			var titulo = new ContaAReceberBO
			{
				Id = 1234, IdEmpresa = 2, IdCliente = 5, IdFatura = idFatura, DataVencimento = new DateTime(2024, 3, 10),
				Observacoes = "SAFRA", ValorPrincipal = 1000m, Repositorio = repositorio
			};
			return (titulo, repositorio);
		}

		/// <summary>
		/// Receipt 33 of 500 with document "88", one of the values expected in the entry's history.
		/// </summary>
		private static RecebimentoDeTitulo Recebimento() =>
			new RecebimentoDeTitulo { Id = 33, IdCliente = 5, DataRecebimento = new DateTime(2024, 3, 20), NumeroDocumento = "88", ValorRecebido = 500m };

		[Fact]
		public void ContabilizaBaixaCreditaOMaiorDebitoEDebitaAdiantamentosDeClientes()
		{
			var (titulo, repositorio) = Titulo();
			repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES").Returns(Conta(900));

			var lancamento = titulo.ContabilizaBaixa(Recebimento());

			// The history holds the client name, the due date as dd/MM/yyyy, two spaces before
			// DOC, the receipt document and the observations.
			Assert.Equal("BAIXA DE TÍTULO POR CONTA DE ADIANTAMENTO AGRO SUL VENC.10/03/2024  DOC.88 SAFRA", lancamento.Historico);
			Assert.Equal(new DateTime(2024, 3, 20), lancamento.DataReferencia);
			// Id 1234 becomes "1.234". The year comes from the original entry, and the value is
			// the 500 received.
			Assert.Equal(("RecebimentoDeTitulo", 33, "1.234", 2024, 2, 500m),
				(lancamento.Origem, lancamento.IdOrigem, lancamento.NumeroDocumento, lancamento.IdAnoAgricola, lancamento.IdEmpresa, lancamento.Valor));
			Assert.Equal(2, lancamento.Partidas.Count);
			var credito = lancamento.Partidas.Single(p => p.ValorCredito.HasValue);
			var debito = lancamento.Partidas.Single(p => p.ValorDebito.HasValue);
			// The whole 500 is credited to account 120, whose 700 debit is the larger, rather than
			// split between 110 and 120.
			Assert.Equal((120, 5, 500m), (credito.IdContaContabil, credito.IdClienteFornecedor, credito.ValorCredito));
			// The matching debit goes to the customer-advances account 900 for the same client.
			Assert.Equal((900, 5, 500m), (debito.IdContaContabil, debito.IdClienteFornecedor, debito.ValorDebito));
		}

		/// <summary>
		/// An invoice item typed "NOTA DE DÉBITO" makes the expenses account 950 preferred,
		/// otherwise account 900 is preferred. When the preferred one is missing, the other is
		/// used.
		/// </summary>
		[Theory]
		[InlineData(false, true, true, 900)]
		[InlineData(false, false, true, 950)]
		[InlineData(true, true, true, 950)]
		[InlineData(true, true, false, 900)]
		public void ContabilizaBaixaPrefereAContaDeDespesasQuandoAFaturaTemNotaDeDebito(bool notaDeDebito, bool temConta, bool temContaDespesas, int contaEsperada)
		{
			var (titulo, repositorio) = Titulo(idFatura: 40);
			var fatura = new FaturaBO();
			// The single item's TipoDeOrigem alone decides which account is preferred.
			fatura.Itens.Add(new FaturaBO.Item { TipoDeOrigem = notaDeDebito ? "NOTA DE DÉBITO" : "SERVIÇOS" });
			repositorio.Faturas.ConsultaFatura(40).Returns(fatura);
			repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES").Returns(temConta ? Conta(900) : null);
			repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES_PGTO_DESPESAS").Returns(temContaDespesas ? Conta(950) : null);

			var lancamento = titulo.ContabilizaBaixa(Recebimento());

			Assert.Equal(contaEsperada, lancamento.Partidas.Single(p => p.ValorDebito.HasValue).IdContaContabil);
		}

		[Fact]
		public void ContabilizaBaixaDepoisDeTrocarFaturaEClienteUsaOsNovosRegistros()
		{
			var (titulo, repositorio) = Titulo(idFatura: 12);
			repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES").Returns(Conta(900));
			// First receipt with invoice 12 credits account 120 from its entry.
			Assert.Equal(120, titulo.ContabilizaBaixa(Recebimento()).Partidas.Single(p => p.ValorCredito.HasValue).IdContaContabil);
			var outro = new LancamentoContabilBO { Valor = 1000m };
			outro.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 130, IdClienteFornecedor = 10, ValorDebito = 1000m });
			repositorio.LancamentosContabeis.Consulta("Fatura", 13).Returns(outro);
			repositorio.ClientesFornecedores.Consulta(10).Returns(new ClienteFornecedorBO { Nome = "AGRO NORTE" });
			var avisos = new System.Collections.Generic.List<string>();
			// Records the client name on each "Cliente" notification.
			titulo.PropertyChanged += (s, e) => { if (e.PropertyName == "Cliente") avisos.Add(titulo.Cliente.Nome); };

			titulo.IdFatura = 13;
			titulo.IdCliente = 10;

			// Exactly one notification, with the new client's name, so the invoice change raised
			// none.
			Assert.Equal(new[] { "AGRO NORTE" }, avisos);
			// After the invoice changes, the entry for invoice 13 is used and account 130 is
			// credited, not the earlier 120.
			Assert.Equal(130, titulo.ContabilizaBaixa(Recebimento()).Partidas.Single(p => p.ValorCredito.HasValue).IdContaContabil);
		}

		[Fact]
		public void ContabilizaBaixaSemContaDeAdiantamentosLancaExcecao()
		{
			// The customer-advances account is left unconfigured on the substitute.
			var (titulo, _) = Titulo();

			var erro = Assert.Throws<Exception>(() => titulo.ContabilizaBaixa(Recebimento()));

			// StartsWith, because the message continues after this sentence.
			Assert.StartsWith("A conta contábil de adiantamentos de clientes não foi encontrada.", erro.Message);
		}
	}
}
