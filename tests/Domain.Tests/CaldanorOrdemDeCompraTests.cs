/*
 * Checks how OrdemDeCompraFactory turns a fleet or Caldanor service order and its budget into a
 * purchase order. The resulting order has parts and services items with rebate discounts, totals,
 * and installments dated from the order's billing date. The fleet case spreads the total over a
 * list of payment terms; the Caldanor case takes a single term in days. Shared static fixtures
 * hold the billing date and the two stock items that must reappear on the items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Caldanor;
using Domain.Compras;
using Domain.Estoques;
using Domain.Financeiro;
using Xunit;
using static Constants.Constants;

namespace Domain.Tests
{
	public class CaldanorOrdemDeCompraTests
	{
		/// <summary>
		/// Billing date from which every expected installment due date is counted.
		/// </summary>
		private static readonly DateTime Faturamento = new DateTime(2024, 3, 10);
		/// <summary>
		/// Parts and services stock items; their Id, name and unit are expected to be copied onto
		/// the matching purchase items.
		/// </summary>
		private static readonly ItemDeEstoqueBO Pecas = new ItemDeEstoqueBO { Id = 10, Nome = "PEÇAS", IdUnidade = 1 };
		private static readonly ItemDeEstoqueBO Servicos = new ItemDeEstoqueBO { Id = 11, Nome = "SERVIÇOS", IdUnidade = 2 };

		[Fact]
		public void CriaOrdemDeCompraDaOSDeFrotasRepartindoOTotalNosPrazosComASobraNaPrimeiraParcela()
		{
			// The order carries its own 2.5% parts rebate. Its contractual discounts of 12 and 3
			// are expected on ValorNaoReembolsavel, not on Desconto.
			var os = new OrdemDeServicoFrotasBO { Id = 9, NumeroDaOS = 55, DataDeFaturamento = Faturamento, PlacaOuIdentificacao = "XYZ9A87",
				NomeCentroDeCusto = "FROTA", PercentagemDeRebatePecas = 2.5m, ValorDescontoContratualPecas = 12m, ValorDescontoContratualServicos = 3m };
			var orcamento = new OrdemDeServicoFrotasBO.Orcamento { NumeroDoOrcamento = 7, ValorDasPecas = 1000m, ValorDosServicos = 500m };
			var fornecedor = new ClienteFornecedorDTO { Id = 21, FormaDeLancamentoDosRebates = FormasDeLancamentoDeRebates.Desconto,
				PercentagemDeRebateMateriais = 5m, PercentagemDeRebateServicos = 4m };
			var prazos = new List<PrazoDePagamentoDTO> { new() { Dias = 30, Percentagem = 33.33m },
				new() { Dias = 60, Percentagem = 33.33m }, new() { Dias = 90, Percentagem = 33.33m } };

			// The 5 passed here is the client id, expected back as IdCiente.
			var compra = new OrdemDeCompraFactory().Cria(new ParametrosDeIntegracaoFrotasDTO.Origem(), os, orcamento, 5, fornecedor, Pecas, Servicos, prazos);

			Assert.Equal((5, 21, "55", "FROTA", "XYZ9A87", 9), (compra.IdCiente, compra.IdFornecedor, compra.NumeroDoPedido, compra.Titulo, compra.PrazoDeEntrega, compra.IdOrigem));
			// The parts discount 25 is the order's 2.5% of 1000, not the supplier's 5%, which
			// would give 50. The services discount 20 is the supplier's 4% of 500. Each item value
			// is gross minus discount: 975 and 480.
			Assert.Equal(new[] { (10, "PEÇAS", 1000m, 25m, 975m, 12m), (11, "SERVIÇOS", 500m, 20m, 480m, 3m) },
				compra.Itens.Select(i => (i.IdItemDeEstoque, i.NomeDoItem, i.ValorBruto, i.Desconto, i.ValorDaCompra, i.ValorNaoReembolsavel)));
			// Total and net are 975 + 480 = 1455, against a gross of 1000 + 500 = 1500.
			Assert.Equal((1455m, 1500m, 1455m), (compra.Total, compra.ValorBruto, compra.ValorLiquidoEmMoedaCorrente));
			// Each term gets 1455 × 33.33% = 484.9515, rounded to 484.95. Three terms give
			// 1454.85, so the 0.15 left over goes onto the first installment (485.10) and the
			// installments add up to the total.
			Assert.Equal(new[] { (1, Faturamento.AddDays(30), 485.10m), (2, Faturamento.AddDays(60), 484.95m), (3, Faturamento.AddDays(90), 484.95m) },
				compra.Parcelas.Select(p => (p.Numero, p.DataVencimento, p.Valor)));

			// With an empty list of terms the totals are still computed, but no installments are
			// created.
			compra = new OrdemDeCompraFactory().Cria(new ParametrosDeIntegracaoFrotasDTO.Origem(), os, orcamento, 5, fornecedor, Pecas, Servicos, new List<PrazoDePagamentoDTO>());
			Assert.Equal(1455m, compra.Total);
			Assert.Empty(compra.Parcelas);
		}

		[Fact]
		public void CriaOrdemDeCompraDaOSDaCaldanorComDescontoDoRebateEParcelaUnica()
		{
			// Only the parts value is set on the budget, so a single item is expected.
			var os = new OrdemDeServicoCaldanorBO { Id = 9, NumeroDaOS = 123, DataDeFaturamento = Faturamento, PlacaOuIdentificacao = "ABC1D23" };
			var orcamento = new OrdemDeServicoCaldanorBO.Orcamento { NumeroDoOrcamento = 7, ValorDasPecas = 1000m };
			var fornecedor = new ClienteFornecedorBO { Id = 21, FormaDeLancamentoDosRebates = FormasDeLancamentoDeRebates.Desconto,
				PercentagemDeRebateMateriais = 2.5m, PercentagemDeRebateServicos = 3m };

			// Here 4 is the company id, 5 the client id and 30 the one payment term in days.
			var compra = new OrdemDeCompraFactory().Cria(os, orcamento, 4, 5, fornecedor, Pecas, Servicos, 30);

			Assert.Equal((4, 5, 21, "123", "ABC1D23", 9, Faturamento), (compra.IdEmpresa, compra.IdCiente, compra.IdFornecedor,
				compra.NumeroDoPedido, compra.PrazoDeEntrega, compra.IdOrigem, compra.DataDeElaboracao));
			var item = Assert.Single(compra.Itens);
			// The budget number 7 becomes the item reference, and the parts unit 1 becomes its
			// unit. The discount 25 is the supplier's 2.5% materials rebate on 1000.
			Assert.Equal((10, (int?)1, "7", 1000m, 25m, 975m), (item.IdItemDeEstoque, item.IdUnidadeDeMedida, item.Referencia, item.ValorBruto, item.Desconto, item.ValorDaCompra));
			Assert.Equal((975m, 1000m, 975m), (compra.Total, compra.ValorBruto, compra.ValorLiquidoEmMoedaCorrente));
			var parcela = Assert.Single(compra.Parcelas);
			// One installment for the whole net total of 975, due 30 days after billing.
			Assert.Equal((1, Faturamento.AddDays(30), 975m), (parcela.Numero, parcela.DataVencimento, parcela.Valor));
		}
	}
}
