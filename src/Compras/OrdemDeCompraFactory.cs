/*
 * Turns a service order and one of its budgets into a purchase order. The order gets up to two
 * items, one for parts and one for services, each added only when that budget value is positive.
 * Each item is discounted by a rebate when the supplier posts rebates as a discount. After the
 * items, order-level gross and net values are summed from them. Instalments are then created from
 * `Total`, and any rounding remainder is pushed onto the first instalment. The first overload
 * takes a list of payment terms and lets order-level rebate percentages override the supplier's.
 * The second reads nullable budget values, uses only the supplier's rates and always makes a
 * single instalment.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Estoques;
using Domain.Caldanor;
using static DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO;

namespace Domain.Compras
{
	public class OrdemDeCompraFactory 
	{
		/// <summary>
		/// Company id is fixed at 4 in this overload, while the other overload receives it as a
		/// parameter.
		/// </summary>
		public OrdemDeCompraBO Cria(Origem origem, OrdemDeServicoFrotasBO ordemDeServico,
									OrdemDeServicoFrotasBO.Orcamento orcamento, int idCliente, 
									ClienteFornecedorDTO fornecedor, ItemDeEstoqueBO itemDeEstoquePecas, 
									ItemDeEstoqueBO itemDeEstoqueServicos, List<PrazoDePagamentoDTO> prazosDePagamento)
		{
			// `Total` and `ValorAtualEmMoedaCorrente` are not set here; they start from whatever
			// `OrdemDeCompraBO` initializes and are accumulated below.
			var ordemDeCompra = new OrdemDeCompraBO()
			{
				DataDeElaboracao			 = ordemDeServico.DataDeFaturamento,
				FormaDePagamento			 = "Não especificado",
				IdCiente					 = idCliente,	
				IdEmpresa					 = 4,
				IdFornecedor				 = fornecedor.Id,
				IdMoeda						 = 1,
				NumeroDoPedido				 = ordemDeServico.NumeroDaOS.ToString(),
				Paga						 = false,
				QuantidadeDeItens			 = 1,
				PrazoDeEntrega				 = ordemDeServico.PlacaOuIdentificacao,
				Situacao					 = 1,
				Titulo						 = ordemDeServico.NomeCentroDeCusto,
				CondicaoDePagamento			 = "Vide previsão financeira",
				Origem						 = "Ordem de Serviço DORNEVO",
				IdOrigem					 = ordemDeServico.Id
			};
		
			// A zero or negative parts value adds no parts item, so the order can end with zero,
			// one or two items.
			if (orcamento.ValorDasPecas > 0m)
			{
				// A positive order-level parts rebate wins over the supplier's materials rate.
				// Example: parts 1234.56 at 5% gives 61.728, rounded to 61.73. `Math.Round` with
				// no mode uses banker's rounding, so 0.125 becomes 0.12.
				var desconto = ordemDeServico.PercentagemDeRebatePecas > 0m ? 
											  Math.Round(orcamento.ValorDasPecas * (ordemDeServico.PercentagemDeRebatePecas / 100m), 2) : 
											  Math.Round(orcamento.ValorDasPecas * (fornecedor.PercentagemDeRebateMateriais / 100m), 2);

				// The rebate only lowers the item when the supplier's posting form is `Desconto`;
				// otherwise the item is bought at full value and the computed rebate is discarded.
				var descontoEmCompra = fornecedor.FormaDeLancamentoDosRebates == Constants.Constants.FormasDeLancamentoDeRebates.Desconto ? desconto : 0m; 

				// Gross keeps the budget value while purchase and average unit value are net; with
				// the example, `ValorBruto` 1234.56 and `ValorDaCompra` 1172.83. The
				// non-reimbursable value comes from the order's contractual discount, independent
				// of the rebate.
				var itemDaCompra = new OrdemDeCompraBO.Item
				{ 
					Desconto			 = descontoEmCompra,
					Destino				 = "Consumo",
					IdItemDeEstoque		 = itemDeEstoquePecas.Id,
					IdUnidadeDeMedida	 = itemDeEstoquePecas.IdUnidade,
					NomeDoItem			 = itemDeEstoquePecas.Nome,
					Observacoes			 = string.Empty,
					PrecoUnitario		 = orcamento.ValorDasPecas,
					Prioridade			 = "Normal",
					Quantidade			 = 1,
					Referencia			 = orcamento.NumeroDoOrcamento.ToString(),
					ValorBruto			 = orcamento.ValorDasPecas,
					ValorDaCompra		 = orcamento.ValorDasPecas - descontoEmCompra,
					ValorUnitarioMedio	 = orcamento.ValorDasPecas - descontoEmCompra,
					ValorNaoReembolsavel = ordemDeServico.ValorDescontoContratualPecas
				};

				ordemDeCompra.AdicionaItem(itemDaCompra);

				// `Total` is only ever built up here, from each item's net value; it is not
				// recomputed after the items.
				ordemDeCompra.Total					  += itemDaCompra.ValorDaCompra;
				ordemDeCompra.ValorAtualEmMoedaCorrente += itemDaCompra.ValorDaCompra;
			}

			if (orcamento.ValorDosServicos > 0m)
			{
				// Same precedence as for parts, using the service rebate rates.
				var desconto = ordemDeServico.PercentagemDeRebateServicos > 0m ? 
											  Math.Round(orcamento.ValorDosServicos * (ordemDeServico.PercentagemDeRebateServicos / 100m), 2) :
											  Math.Round(orcamento.ValorDosServicos * (fornecedor.PercentagemDeRebateServicos / 100m), 2);

				var descontoEmCompra = fornecedor.FormaDeLancamentoDosRebates == Constants.Constants.FormasDeLancamentoDeRebates.Desconto ? desconto : 0m; 

				var itemDaCompra = new OrdemDeCompraBO.Item
				{ 
					Desconto			 = descontoEmCompra,
					Destino				 = "Consumo",
					IdItemDeEstoque		 = itemDeEstoqueServicos.Id,
					IdUnidadeDeMedida	 = itemDeEstoqueServicos.IdUnidade,
					NomeDoItem			 = itemDeEstoqueServicos.Nome,
					Observacoes			 = string.Empty,
					PrecoUnitario		 = orcamento.ValorDosServicos,
					Prioridade			 = "Normal",
					Quantidade			 = 1,
					Referencia			 = orcamento.NumeroDoOrcamento.ToString(),
					ValorBruto			 = orcamento.ValorDosServicos,
					ValorDaCompra		 = orcamento.ValorDosServicos - descontoEmCompra,
					ValorUnitarioMedio	 = orcamento.ValorDosServicos - descontoEmCompra,
					ValorNaoReembolsavel = ordemDeServico.ValorDescontoContratualServicos
				};

				ordemDeCompra.AdicionaItem(itemDaCompra);

				ordemDeCompra.Total					  += itemDaCompra.ValorDaCompra;
				ordemDeCompra.ValorAtualEmMoedaCorrente += itemDaCompra.ValorDaCompra;
			}

			// These three are overwritten from the item list, so the earlier `+=` on
			// `ValorAtualEmMoedaCorrente` has no lasting effect; `Total` is the only sum kept from
			// accumulation.
			ordemDeCompra.ValorBruto 			 = ordemDeCompra.Itens.Sum(i => i.ValorBruto);
			ordemDeCompra.ValorAtualEmMoedaCorrente = ordemDeCompra.Itens.Sum(i => i.ValorDaCompra);
			ordemDeCompra.ValorLiquidoEmMoedaCorrente = ordemDeCompra.Itens.Sum(i => i.ValorDaCompra);

			// Instalments are numbered from 1 in the order the payment terms arrive.
			var numeroDaParcela = 1;

			foreach(var prazo in prazosDePagamento)
			{
				// Each instalment is its percentage of `Total`, rounded to cents, due that many
				// days after the elaboration date. Example: `Total` 100.00 with three terms of
				// 33.33% gives 33.33 each.
				var parcela = new OrdemDeCompraBO.Parcela 
				{
					DataVencimento = ordemDeCompra.DataDeElaboracao.AddDays(prazo.Dias),
					Numero		   = numeroDaParcela++,
					Valor = Math.Round(ordemDeCompra.Total * (prazo.Percentagem / 100m), 2)
				};

				ordemDeCompra.AdicionaParcela(parcela);
			}

			var valorDasParcelas = ordemDeCompra.Parcelas.Sum(p => p.Valor);

			// Continuing the example, 100.00 − 99.99 leaves 0.01, so the first instalment becomes
			// 33.34. Percentages not adding to 100 are absorbed the same way: a single 50% term
			// ends up holding the whole `Total`.
			var diferencaDeCentavos = ordemDeCompra.Total - valorDasParcelas;

			// With no payment terms there are no instalments to take the remainder.
			if (diferencaDeCentavos != decimal.Zero && ordemDeCompra.Parcelas.Any())
				ordemDeCompra.Parcelas.First().Valor += diferencaDeCentavos;

			return ordemDeCompra;
		}

		/// <summary>
		/// Caldanor variant: only the supplier's rebate rates apply, and `ValorNaoReembolsavel` and
		/// `Titulo` are left unset. Payment is one instalment due `diasDePrazo` days after the
		/// elaboration date.
		/// </summary>
		public OrdemDeCompraBO Cria(OrdemDeServicoCaldanorBO ordemDeServico, OrdemDeServicoCaldanorBO.Orcamento
									orcamento, int idEmpresa, int idCliente, Financeiro.ClienteFornecedorBO fornecedor,
									ItemDeEstoqueBO itemDeEstoquePecas, ItemDeEstoqueBO itemDeEstoqueServicos, int
									diasDePrazo)
		{
			// `DataDeFaturamento.Value` throws `InvalidOperationException` when the billing date
			// is null.
			var ordemDeCompra = new OrdemDeCompraBO
			{
				DataDeElaboracao = ordemDeServico.DataDeFaturamento.Value,
				FormaDePagamento = "Não especificado",
				IdCiente = idCliente,
				IdEmpresa = idEmpresa,
				IdFornecedor = fornecedor.Id,
				IdMoeda = 1,
				NumeroDoPedido = ordemDeServico.NumeroDaOS.ToString(),
				Paga = false,
				QuantidadeDeItens = 1,
				PrazoDeEntrega = ordemDeServico.PlacaOuIdentificacao,
				Situacao = 1,
				CondicaoDePagamento = "Vide previsão financeira",
				Origem = "Ordem de Serviço DORNEVO",
				IdOrigem = ordemDeServico.Id
			};

			// The budget values are nullable; a null compares as not greater than zero, so a
			// missing value simply adds no item.
			if (orcamento.ValorDasPecas > 0m)
			{
				// Rounding happens only in the `Desconto` case; with any other posting form the
				// discount is exactly zero.
				var descontoEmCompra = fornecedor.FormaDeLancamentoDosRebates == Constants.Constants
											   .FormasDeLancamentoDeRebates.Desconto
											   ? Math.Round(orcamento.ValorDasPecas.Value *
												   (fornecedor.PercentagemDeRebateMateriais / 100m), 2)
											   : 0m;

				var itemDaCompra = new OrdemDeCompraBO.Item
				{
					Desconto = descontoEmCompra,
					Destino = "Consumo",
					IdItemDeEstoque = itemDeEstoquePecas.Id,
					IdUnidadeDeMedida = itemDeEstoquePecas.IdUnidade,
					NomeDoItem = itemDeEstoquePecas.Nome,
					Observacoes = string.Empty,
					PrecoUnitario = orcamento.ValorDasPecas.Value,
					Prioridade = "Normal",
					Quantidade = 1,
					Referencia = orcamento.NumeroDoOrcamento.ToString(),
					ValorBruto = orcamento.ValorDasPecas.Value,
					ValorDaCompra = orcamento.ValorDasPecas.Value - descontoEmCompra,
					ValorUnitarioMedio = orcamento.ValorDasPecas.Value - descontoEmCompra
				};

				ordemDeCompra.AdicionaItem(itemDaCompra);

				ordemDeCompra.Total += itemDaCompra.ValorDaCompra;
				ordemDeCompra.ValorAtualEmMoedaCorrente += itemDaCompra.ValorDaCompra;
			}

			// Services mirror the parts branch, using the supplier's service rebate rate.
			if (orcamento.ValorDosServicos > 0m)
			{
				var descontoEmCompra = fornecedor.FormaDeLancamentoDosRebates == Constants.Constants
											   .FormasDeLancamentoDeRebates.Desconto
											   ? Math.Round(orcamento.ValorDosServicos.Value *
												   (fornecedor.PercentagemDeRebateServicos / 100m), 2)
											   : 0m;

				var itemDaCompra = new OrdemDeCompraBO.Item
				{
					Desconto = descontoEmCompra,
					Destino = "Consumo",
					IdItemDeEstoque = itemDeEstoqueServicos.Id,
					IdUnidadeDeMedida = itemDeEstoqueServicos.IdUnidade,
					NomeDoItem = itemDeEstoqueServicos.Nome,
					Observacoes = string.Empty,
					PrecoUnitario = orcamento.ValorDosServicos.Value,
					Prioridade = "Normal",
					Quantidade = 1,
					Referencia = orcamento.NumeroDoOrcamento.ToString(),
					ValorBruto = orcamento.ValorDosServicos.Value,
					ValorDaCompra = orcamento.ValorDosServicos.Value - descontoEmCompra,
					ValorUnitarioMedio = orcamento.ValorDosServicos.Value - descontoEmCompra
				};

				ordemDeCompra.AdicionaItem(itemDaCompra);

				ordemDeCompra.Total += itemDaCompra.ValorDaCompra;
				ordemDeCompra.ValorAtualEmMoedaCorrente += itemDaCompra.ValorDaCompra;
			}

			ordemDeCompra.ValorBruto = ordemDeCompra.Itens.Sum(i => i.ValorBruto);
			ordemDeCompra.ValorAtualEmMoedaCorrente = ordemDeCompra.Itens.Sum(i => i.ValorDaCompra);
			ordemDeCompra.ValorLiquidoEmMoedaCorrente = ordemDeCompra.Itens.Sum(i => i.ValorDaCompra);

			// The single instalment carries the whole net `Total`.
			var parcela = new OrdemDeCompraBO.Parcela
			{
				DataVencimento = ordemDeCompra.DataDeElaboracao.AddDays(diasDePrazo),
				Numero = 1,
				Valor = ordemDeCompra.Total
			};

			ordemDeCompra.AdicionaParcela(parcela);

			var valorDasParcelas = ordemDeCompra.Parcelas.Sum(p => p.Valor);

			var diferencaDeCentavos = ordemDeCompra.Total - valorDasParcelas;

			if (diferencaDeCentavos != decimal.Zero)
				ordemDeCompra.Parcelas.First().Valor += diferencaDeCentavos;

			return ordemDeCompra;
		}
	}
}
