/*
 * Checks how LeituraCaldanorBO.Importa turns customer records and billed service orders into
 * customer entries, purchase orders, rebate billables and card receivables, or into exception
 * messages. Every test builds an NSubstitute repository whose parameters, accounts, stock items,
 * customers and suppliers are fixed, then reads the Leitura output lists after one Importa call.
 * Suppliers differ only in how their rebate is posted, which decides whether a purchase order is
 * discounted or gets a billable and a receivable. A missing parameter or account is expected to
 * throw instead of producing exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.Caldanor;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.interfaces;
using NSubstitute;
using Xunit;
using static Constants.Constants;

namespace Domain.Tests
{
	public class CaldanorLeituraTests
	{
		/// <summary>
		/// The only registered customer; the mocked customer lists return it with id 5.
		/// </summary>
		private const string Cliente = "11222333000181";
		/// <summary>
		/// Billing date of every built order; payment and receivable due dates are counted from it.
		/// </summary>
		private static readonly DateTime Faturamento = new DateTime(2024, 3, 10);

		/// <summary>
		/// When semParametro names a parameter or account, that one alone returns 0 or null so the
		/// import sees it as unset.
		/// </summary>
		private static IRepositorio Repositorio(string semParametro = null)
		{
			var r = Substitute.For<IRepositorio>();
			var parametros = new Dictionary<string, int>
			{
				["CALDANOR_ID_EMPRESA"] = 4, ["CALDANOR_DIAS_DE_PRAZO_FORNECEDORES"] = 30,
				["CALDANOR_ID_OPERADORA_CARTAO"] = 77, ["CALDANOR_DIAS_DE_PRAZO_RECEBIVEIS"] = 15,
				["CALDANOR_ID_ITEM_DE_ESTOQUE_PECAS"] = 10,
				["CALDANOR_ID_ITEM_DE_ESTOQUE_SERVICOS"] = 11
			};
			foreach (var p in parametros)
				r.ParametrosDeSistema.ValorDeParametroAsInt(p.Key).Returns(p.Key == semParametro ? 0 : p.Value);
			// Card operator commission of 2.5 percent, applied to the gross receivable.
			r.ParametrosDeSistema.ValorDeParametroAsDecimal("CALDANOR_COMISSAO_OPERADORA").Returns(semParametro == "CALDANOR_COMISSAO_OPERADORA" ? 0m : 2.5m);
			// Account ids 100, 200 and 300 let the assertions tell the customer, card receivable
			// and commission postings apart.
			var contas = new[] { ("CONTA_CONTABIL_CLIENTES", 100), ("CONTA_CONTABIL_RECEBIVEIS_CARTAO", 200),
				("CONTA_CONTABIL_COMISSAO_OPERADORA_CARTAO", 300) };
			foreach (var (nome, id) in contas)
				r.ContasContabeis.ConsultaContaParametrizada(nome).Returns(nome == semParametro ? null : new ContaContabilBO { Id = id });
			r.ItensDeEstoque.Consulta(10).Returns(new ItemDeEstoqueBO { Id = 10, Nome = "PEÇAS", IdUnidade = 1 });
			r.ItensDeEstoque.Consulta(11).Returns(new ItemDeEstoqueBO { Id = 11, Nome = "SERVIÇOS", IdUnidade = 2 });
			r.ClientesFornecedores.ListaCnpjsCPfsDeClientes().Returns(new List<string> { Cliente });
			r.ClientesFornecedores.ListaClientesComCnpj().Returns(new List<ClienteFornecedorBO> { new ClienteFornecedorBO { Id = 5, Cnpj = Cliente } });
			// Supplier 21 posts rebates by billing, 22 by discount, 23 and 24 have no usable rule,
			// and 25 has a zero materials rebate.
			r.ClientesFornecedores.ListaFornecedoresComCnpj().Returns(new List<ClienteFornecedorBO>
			{
				Fornecedor(21, "FAT", FormasDeLancamentoDeRebates.Faturamento, 2.5m),
				Fornecedor(22, "DESC", FormasDeLancamentoDeRebates.Desconto, 2.5m),
				Fornecedor(23, "NSA", FormasDeLancamentoDeRebates.NaoSeAplica, 2.5m),
				Fornecedor(24, "SEM", null, 2.5m),
				Fornecedor(25, "ZERO", FormasDeLancamentoDeRebates.Faturamento, 0m)
			});
			return r;
		}

		/// <summary>
		/// Every supplier gets a 3 percent services rebate; only the materials percentage varies.
		/// </summary>
		private static ClienteFornecedorBO Fornecedor(int id, string cnpj, string forma, decimal materiais) =>
			new ClienteFornecedorBO { Id = id, Cnpj = cnpj, FormaDeLancamentoDosRebates = forma,
				PercentagemDeRebateMateriais = materiais, PercentagemDeRebateServicos = 3m };

		/// <summary>
		/// Output lists start empty, so each assertion sees only what one Importa call added.
		/// </summary>
		private static LeituraCaldanorBO Leitura(IRepositorio r) => new LeituraCaldanorBO(r)
		{
			Clientes = new(), Excecoes = new(), OrdensDeCompras = new(), Faturaveis = new(), Recebiveis = new()
		};

		/// <summary>
		/// Adds one budget per supplier CNPJ, numbered from 7, each with 1000 in parts and 333.33
		/// in services.
		/// </summary>
		private static OrdemDeServicoCaldanorBO Ordem(int numero, params string[] fornecedores)
		{
			var ordem = new OrdemDeServicoCaldanorBO { Id = 9, NumeroDaOS = numero, SituacaoDaOS = "Faturada",
				DataDeFaturamento = Faturamento, CnpjDoCliente = Cliente, PlacaOuIdentificacao = "ABC1D23" };
			for (var i = 0; i < fornecedores.Length; i++)
				ordem.Orcamentos.Add(new OrdemDeServicoCaldanorBO.Orcamento { NumeroDaOS = numero, NumeroDoOrcamento = 7 + i,
					CnpjDoFornecedor = fornecedores[i], ValorDasPecas = 1000m, ValorDosServicos = 333.33m });
			return ordem;
		}

		private static ClienteCaldanorBO Registro(string operacao, string cnpjCpf) =>
			new ClienteCaldanorBO { Operacao = operacao, CnpjCpf = cnpjCpf };

		[Fact]
		public void ImportaClientesIncluidosAlteradosEExcluidos()
		{
			var leitura = Leitura(Repositorio());

			// The 11-digit new number and both operations on the registered customer are accepted,
			// each taking account 100.
			leitura.Importa(new[] { Registro("I", "12345678901"), Registro("A", Cliente), Registro("E", Cliente) });

			Assert.Empty(leitura.Excecoes);
			Assert.Equal(new[] { ("I", 100), ("A", 100), ("E", 100) }, leitura.Clientes.Select(c => (c.Operacao, c.IdContaContabil)));
		}

		[Fact]
		public void RecusaClientesComOperacaoIncompativelOuInvalidos()
		{
			var leitura = Leitura(Repositorio());

			// In order: inserting an existing customer, altering or deleting an unknown one, an
			// unknown operation and a 3-digit number each yield one message.
			leitura.Importa(new[] { Registro("I", Cliente), Registro("A", "98765432100"), Registro("E", "98765432100"),
				Registro("X", Cliente), Registro("I", "123") });

			Assert.Empty(leitura.Clientes);
			Assert.Equal(new[]
			{
				$"Cliente CNPJ/CPF {Cliente}: cliente já cadastrado!",
				"Cliente CNPJ/CPF 98765432100: cliente não cadastrado!",
				"Cliente CNPJ/CPF 98765432100: cliente não cadastrado!",
				$"Cliente CNPJ/CPF {Cliente}: operação \"X\" não suportada!",
				"Cliente CNPJ/CPF 123: CNPJ/CPF inválido: deve ter 11 (CPF) ou 14 (CNPJ) dígitos!"
			}, leitura.Excecoes.Select(e => e.Mensagem));
		}

		[Fact]
		public void ImportaOrdemFaturadaDeFornecedorComRebateFaturado()
		{
			var leitura = Leitura(Repositorio());

			leitura.Importa(new[] { Ordem(123, "FAT") });

			Assert.Empty(leitura.Excecoes);
			var compra = Assert.Single(leitura.OrdensDeCompras);
			// The purchase total is 1000 + 333.33 with no discount, paid in one instalment 30 days
			// after billing.
			Assert.Equal((4, 5, 21, 1333.33m), (compra.IdEmpresa, compra.IdCiente, compra.IdFornecedor, compra.Total));
			Assert.All(compra.Itens, i => Assert.Equal(0m, i.Desconto));
			Assert.Equal((Faturamento.AddDays(30), 1333.33m), (compra.Parcelas.Single().DataVencimento, compra.Parcelas.Single().Valor));

			var faturavel = Assert.Single(leitura.Faturaveis);
			Assert.Equal(("Rebate sobre a OS 123", "Rebate", 123, 4, 21, 21), (faturavel.Descricao, faturavel.Origem,
				faturavel.IdOrigem, faturavel.IdEmpresa, faturavel.IdCliente, faturavel.IdSacado));
			// 2.5 percent of 1000 is 25 and 3 percent of 333.33 is 9.9999, expected as 10; the
			// billable is addressed to the supplier itself.
			Assert.Equal((25m, 10m, 35m), (faturavel.ValorMateriais, faturavel.ValorServicos, faturavel.ValorTotal));
			Assert.Equal((Faturamento, DateTime.Today), (faturavel.DataDeCriacao, faturavel.DataDeVencimento));

			var recebivel = Assert.Single(leitura.Recebiveis);
			Assert.Equal((4, 5, 77, Faturamento.AddDays(15)), (recebivel.IdEmpresa, recebivel.IdCliente, recebivel.IdOperadora, recebivel.DataDeVencimento));
			// Commission is 2.5 percent of 1333.33, 33.33325 expected as 33.33, leaving 1300 net;
			// due 15 days after billing.
			Assert.Equal((1333.33m, 33.33m, 1300m), (recebivel.ValorBruto, recebivel.ValorDaComissao, recebivel.ValorLiquido));
			var lancamento = recebivel.LancamentoContabil;
			Assert.Equal((1333.33m, Faturamento, "RECEBÍVEL DE CARTÃO REF. OS 123 VENC.25/03/2024"),
				(lancamento.Valor.Value, lancamento.DataReferencia.Value, lancamento.Historico));
			// The customer account is credited 1333.33 while the operator account and commission
			// account are debited 1300 and 33.33, which balance it.
			Assert.Equal(new (int, int?, decimal?, decimal?)[] { (100, 5, null, 1333.33m), (200, 77, 1300m, null), (300, null, 33.33m, null) },
				lancamento.Partidas.Select(p => (p.IdContaContabil, p.IdClienteFornecedor, p.ValorDebito, p.ValorCredito)));
		}

		[Fact]
		public void CadaOrcamentoFaturadoDaOrdemRecebeOProprioRecebivel()
		{
			var leitura = Leitura(Repositorio());
			var ordem = Ordem(123, "FAT", "FAT", "DESC");
			(ordem.Orcamentos[1].ValorDasPecas, ordem.Orcamentos[1].ValorDosServicos) = (50m, null);

			// Only the two billing-rule budgets get receivables; the second has null services, so
			// its gross is just the 50 in parts.
			leitura.Importa(new[] { ordem });

			Assert.Equal(new[] { 1333.33m, 50m }, leitura.Recebiveis.Select(r => r.ValorBruto));
		}

		[Fact]
		public void FornecedorComRebateEmDescontoRecebeOrdemDeCompraDescontadaSemFaturavel()
		{
			var leitura = Leitura(Repositorio());

			leitura.Importa(new[] { Ordem(123, "DESC") });

			var compra = Assert.Single(leitura.OrdensDeCompras);
			// Rebates become item discounts: 1000 - 25 = 975 and 333.33 - 10 = 323.33, total
			// 1298.33, with no billable or receivable.
			Assert.Equal(new[] { (25m, 975m), (10m, 323.33m) }, compra.Itens.Select(i => (i.Desconto, i.ValorDaCompra)));
			Assert.Equal(1298.33m, compra.Total);
			Assert.Empty(leitura.Faturaveis);
			Assert.Empty(leitura.Recebiveis);
			Assert.Empty(leitura.Excecoes);
		}

		[Fact]
		public void RecusaOrdensEOrcamentosSemCadastroOuRebate()
		{
			var leitura = Leitura(Repositorio());
			var aberta = Ordem(1, "FAT");
			aberta.SituacaoDaOS = "Aberta";
			var semCliente = Ordem(2, "FAT");
			semCliente.CnpjDoCliente = "99999999000199";
			var semData = Ordem(5, "FAT");
			semData.DataDeFaturamento = null;

			// The order with status "Aberta" is expected to be skipped without any message, while
			// every other bad order or budget adds one in input order.
			leitura.Importa(new[] { aberta, semCliente, Ordem(3), Ordem(4, "XXX", "NSA", "SEM", "ZERO"), semData });

			Assert.Empty(leitura.OrdensDeCompras);
			Assert.Empty(leitura.Faturaveis);
			Assert.Equal(new[]
			{
				"OS 2: cliente CNPJ/CPF 99999999000199 não cadastrado!",
				"OS 3: Nenhum orçamento informado!",
				"OS 4 orçamento 7 fornecedor CNPJ/CPF XXX: fornecedor não cadastrado!",
				"OS 4 orçamento 8 fornecedor CNPJ/CPF NSA: forma de lançamento dos rebates não definida no cadastro do fornecedor!",
				"OS 4 orçamento 9 fornecedor CNPJ/CPF SEM: forma de lançamento dos rebates não definida no cadastro do fornecedor!",
				"OS 4 orçamento 10 fornecedor CNPJ/CPF ZERO: percentagem de rebate não definida no cadastro do fornecedor!",
				"OS 5: Data de faturamento não informada!"
			}, leitura.Excecoes.Select(e => e.Mensagem));
			Assert.Empty(leitura.Recebiveis);
		}

		/// <summary>
		/// Each case unsets one parameter or account and expects Importa to throw an Exception
		/// whose message starts with the given text.
		/// </summary>
		[Theory]
		[InlineData("CALDANOR_ID_EMPRESA", "Empresa titular não parametrizada!")]
		[InlineData("CALDANOR_ID_ITEM_DE_ESTOQUE_PECAS", "Descrição padrão para ordens de compras de peças não informada na tela de parâmetros!")]
		[InlineData("CALDANOR_ID_ITEM_DE_ESTOQUE_SERVICOS", "Descrição padrão para ordens de compras de serviços não informada na tela de parâmetros!")]
		[InlineData("CALDANOR_DIAS_DE_PRAZO_FORNECEDORES", "Prazo para pagamento dos fornecedores não parametrizado!")]
		[InlineData("CALDANOR_ID_OPERADORA_CARTAO", "Operadora de cartão não parametrizada!")]
		[InlineData("CALDANOR_DIAS_DE_PRAZO_RECEBIVEIS", "Prazo para recebimento da operadora não parametrizado!")]
		[InlineData("CALDANOR_COMISSAO_OPERADORA", "Comissão da operadora não parametrizada!")]
		[InlineData("CONTA_CONTABIL_CLIENTES", "A conta contábil de clientes não foi encontrada")]
		[InlineData("CONTA_CONTABIL_RECEBIVEIS_CARTAO", "A conta contábil de recebíveis de cartão não foi encontrada")]
		[InlineData("CONTA_CONTABIL_COMISSAO_OPERADORA_CARTAO", "A conta contábil de comissões da operadora de cartão não foi encontrada")]
		public void ParametroNaoInformadoInterrompeAImportacao(string parametro, string mensagem)
		{
			var leitura = Leitura(Repositorio(parametro));

			var erro = Assert.Throws<Exception>(() => leitura.Importa(new[] { Ordem(123, "FAT") }));

			Assert.StartsWith(mensagem, erro.Message);
		}
	}
}
