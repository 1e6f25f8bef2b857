/*
 * Tests how MovimentoDeEstoqueFactory turns shipping tickets, processing runs, material
 * withdrawals and returns, and feed consumption into SAIDA and ENTRADA stock movements. Outgoing
 * values come from the balance passed in: quantity × average cost, or the balance's whole value
 * once the quantity reaches the balance. Incoming values carry that value forward and derive a new
 * average cost. The last test hands a consumption movement, with a repository substitute, to the
 * accounting entry factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.entity;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.factory;
using Domain.interfaces;
using NSubstitute;
using Xunit;

namespace Domain.Tests
{
	public class EstoquesMovimentoDeEstoqueFactoryTests
	{
		private readonly MovimentoDeEstoqueFactory fabrica = new MovimentoDeEstoqueFactory();

		/// <summary>
		/// The outgoing net weight is 1020 before discounts and 1000 after; the incoming weight is
		/// 1005 and 990. Both dates carry times, which the movements drop.
		/// </summary>
		private static Romaneio Romaneio() => new Romaneio
		{
			Id = 7, IdUsuario = 3, IdItemDeEstoque = 20, NomeDoItemDeEstoque = "SOJA", NumeroDoLote = "L1",
			TipoDeOrigem = "ARMAZEM", IdLocalOrigem = 1, CaptionDoLocalDeOrigem = "SILO 1",
			DataDaSaida = new DateTime(2024, 3, 10, 14, 30, 0), NumeroNotaFiscalOrigem = "123",
			PesoLiquidoOrigem = 1020, PesoLiquidoFinalOrigem = 1000,
			IdLocalDestino = 2, NomeDoLocalDeDestino = "ARMAZÉM Y", DataDaEntrada = new DateTime(2024, 3, 11, 9, 0, 0),
			PesoLiquidoDestino = 1005, PesoLiquidoFinalDestino = 990, NomeDoCliente = "CLIENTE X"
		};

		private static SaldoDeEstoqueDTO Saldo(decimal quantidade, decimal custoMedio, decimal valor) =>
			new SaldoDeEstoqueDTO { IdItem = 20, Quantidade = quantidade, CustoMedio = custoMedio, Valor = valor };

		private static ItemDeEstoqueDTO Item(int id, string nome) =>
			new ItemDeEstoqueDTO { Id = id, Nome = nome, IdUnidade = 9, Unidade = new UnidadeDeMedidaDTO { Abreviatura = "kg" } };

		[Fact]
		public void CriaSaidaNaOrigemEEntradaNoDestinoDoRomaneio()
		{
			var item = new ItemDeEstoqueBO { IdUnidade = 9, DeduzirDescontos = true };

			// A ticket with both an origin and a destination location yields two movements, with
			// the exit first.
			var movimentos = fabrica.Cria(Romaneio(), item, Saldo(3000, 0.3333m, 999.90m));

			Assert.Equal(2, movimentos.Count);
			var saida = movimentos[0];
			// With discounts deducted, the exit uses the final origin weight: 1000 × 0.3333 =
			// 333.30, at the balance's average cost.
			Assert.Equal(("SAIDA", 1, 1000m, 333.30m, 0.3333m), (saida.Natureza, saida.IdLocal, saida.Quantidade, saida.Valor, saida.CustoMedio));
			Assert.Equal(("NF 123", new DateTime(2024, 3, 10), "Romaneio", 7, 20, 9), (saida.NumeroDocumento, saida.DataReferencia, saida.Origem, saida.IdOrigem, saida.IdItem, saida.IdUnidadeDeMedida));
			Assert.Equal("EMBARQUE DE 1000 Kg DE SOJA DE SILO 1 PARA CLIENTE X ARMAZÉM Y (CUSTO R$ 0,3333/Kg)", saida.Historico);
			var entrada = movimentos[1];
			// The entry takes the final destination weight of 990 and keeps the exit value. Its
			// cost is 333.30 / 990 = 0.33666…, shown as 0.3367.
			Assert.Equal(("ENTRADA", 2, 990m, 333.30m, 0.3367m), (entrada.Natureza, entrada.IdLocal, entrada.Quantidade, entrada.Valor, entrada.CustoMedio));
			// Without a destination invoice number, the entry's document is the ticket number; the
			// exit used the origin invoice.
			Assert.Equal(("Romaneio 7", new DateTime(2024, 3, 11)), (entrada.NumeroDocumento, entrada.DataReferencia));
			Assert.Equal("RECEPÇÃO DE 990 Kg DE SOJA DE SILO 1 PARA CLIENTE X ARMAZÉM Y (CUSTO R$ 0,3367/Kg)", entrada.Historico);
		}

		[Theory]
		[InlineData(true, 3000, 1000, 333.30)]
		[InlineData(false, 1020, 1020, 340.00)]
		public void SaidaDoRomaneioValeOCustoMedioDoSaldoOuOValorDoSaldoInteiro(bool deduzirDescontos, int quantidadeDoSaldo, int quantidade, decimal valor)
		{
			var romaneio = Romaneio();
			// Without a destination location, only the exit is produced.
			romaneio.IdLocalDestino = null;
			var item = new ItemDeEstoqueBO { IdUnidade = 9, DeduzirDescontos = deduzirDescontos };

			// When discounts are deducted, 1000 of a 3000 balance is valued at 1000 × 0.3333 =
			// 333.30. Without deduction, the gross 1020 equals the balance quantity, so the exit
			// takes the whole 340.00 instead of 1020 × 0.3333 = 339.97.
			var saida = Assert.Single(fabrica.Cria(romaneio, item, Saldo(quantidadeDoSaldo, 0.3333m, 340.00m)));

			Assert.Equal((quantidade, valor), (saida.Quantidade, saida.Valor));
		}

		[Fact]
		public void EntradaDeRomaneioDaLavouraValeOPrecoDePauta()
		{
			var romaneio = Romaneio();
			romaneio.TipoDeOrigem = "LAVOURA";
			romaneio.IdLocalOrigem = null;
			romaneio.NumeroNotaFiscalDestino = "55";
			romaneio.PrecoDePauta = 1.2346m;

			// A ticket from the field with no origin location yields only an entry. It is valued
			// at the list price, 990 × 1.2346 = 1222.254, shown as 1222.25, with the destination
			// invoice as its document.
			var entrada = Assert.Single(fabrica.Cria(romaneio, new ItemDeEstoqueBO { DeduzirDescontos = true }, Saldo(0, 0, 0)));

			Assert.Equal(("ENTRADA", 990m, 1222.25m, 1.2346m, "NF 55"), (entrada.Natureza, entrada.Quantidade, entrada.Valor, entrada.CustoMedio, entrada.NumeroDocumento));

			romaneio.TipoDeOrigem = "ARMAZEM";
			// The same ticket with a warehouse origin does not use the list price, so the entry
			// carries zero value and zero cost from the empty balance.
			entrada = Assert.Single(fabrica.Cria(romaneio, new ItemDeEstoqueBO { DeduzirDescontos = true }, Saldo(0, 0, 0)));
			Assert.Equal(("ENTRADA", 990m, 0m, 0m), (entrada.Natureza, entrada.Quantidade, entrada.Valor, entrada.CustoMedio));
		}

		/// <summary>
		/// Each product has ten times its stock quantity in basic units, and those basic units
		/// drive the value split.
		/// </summary>
		private static BeneficiamentoDTO Beneficiamento(params decimal[] quantidadesBasicas) => new BeneficiamentoDTO
		{
			Id = 4, Data = new DateTime(2024, 5, 2), IdMateriaPrima = 20, MateriaPrima = Item(20, "SOJA"),
			QuantidadeDeMateriaPrima = 1000, NumeroDoLoteDeMateriaPrima = "L1", IdLocalDeArmazenagemDaMateriaPrima = 1,
			LocalDeArmazenagemDaMateriaPrima = new BeneficiamentoDTO.LocalDeArmazenagem { Nome = "SILO 1" },
			Produtos = quantidadesBasicas.Select((q, i) => new BeneficiamentoDTO.Produto
			{
				IdItemDeEstoque = 30 + i, ItemDeEstoque = Item(30 + i, "P"), IdLocalDeArmazenagem = 5, Quantidade = q / 10, QuantidadeEmUnidadesBasicas = q
			}).ToList()
		};

		[Fact]
		public void CriaSaidaDaMateriaPrimaEEntradasDosProdutosDoBeneficiamento()
		{
			// The raw material leaves at 1000 × 0.5 = 500.00. The products split that value by
			// basic units, 600 : 400, into 300.00 and 200.00, so each costs 300 / 60 = 200 / 40 =
			// 5.
			var movimentos = fabrica.Cria(Beneficiamento(600, 400), Saldo(5000, 0.5m, 2500m), 3);

			var saida = movimentos[0];
			Assert.Equal(("SAIDA", 20, 1, 1000m, 500.00m, 0.5m, "Beneficiamento", 4), (saida.Natureza, saida.IdItem, saida.IdLocal, saida.Quantidade, saida.Valor, saida.CustoMedio, saida.Origem, saida.IdOrigem));
			// This history formats the quantity under pt-BR, with a thousands separator and two
			// decimals, unlike the ticket histories.
			Assert.Equal("BENEFICIAMENTO DE 1.000,00 kg DE SOJA, ORIGEM SILO 1", saida.Historico);
			Assert.Equal(new[] { ("ENTRADA", 30, 60m, 300.00m, 5m), ("ENTRADA", 31, 40m, 200.00m, 5m) },
				movimentos.Skip(1).Select(m => (m.Natureza, m.IdItem, m.Quantidade, m.Valor, m.CustoMedio)));
		}

		[Fact]
		public void BeneficiamentoDoSaldoInteiroPoeARestoDoArredondamentoNoUltimoProduto()
		{
			// Using the whole 1000 of stock, the exit takes the full 500.02. A third of that is
			// 166.673…, so two products get 166.67 and the last gets the remainder, 500.02 −
			// 333.34 = 166.68.
			var movimentos = fabrica.Cria(Beneficiamento(100, 100, 100), Saldo(1000, 0.5m, 500.02m), 3);

			Assert.Equal(new[] { 500.02m, 166.67m, 166.67m, 166.68m }, movimentos.Select(m => m.Valor));
		}

		[Fact]
		public void CriaSaidaDaRetiradaAoCustoMedioOuPeloValorDoSaldoInteiro()
		{
			var retirada = new RetiradaDeMaterialDTO
			{
				IdRequisicaoDeMaterial = 12, Data = new DateTime(2024, 6, 1),
				Movimentos = new List<RetiradaDeMaterialDTO.Movimento>
				{
					new RetiradaDeMaterialDTO.Movimento { IdItem = 20, Quantidade = 40, IdPesagem = 8 },
					new RetiradaDeMaterialDTO.Movimento { IdItem = 21, Quantidade = 10 }
				}
			};
			// Item 21 has only 8 in stock against a withdrawal of 10.
			var saldos = new[] { Saldo(100, 2.5m, 250m), new SaldoDeEstoqueDTO { IdItem = 21, Quantidade = 8, CustoMedio = 3.3333m, Valor = 26.67m } };

			var movimentos = fabrica.Cria(retirada, 6, new[] { Item(20, "ADUBO"), Item(21, "UREIA") }, saldos, 3);

			// Item 20 is valued at 40 × 2.5 = 100.00. Item 21, which asks for more than its
			// balance, is valued at the whole 26.67 instead of 10 × 3.3333.
			Assert.Equal(new[] { ("SAIDA", 20, 6, 40m, 100.00m, 2.5m), ("SAIDA", 21, 6, 10m, 26.67m, 3.3333m) },
				movimentos.Select(m => (m.Natureza, m.IdItem, m.IdLocal, m.Quantidade, m.Valor, m.CustoMedio)));
			// The withdrawal movements point at the requisition and keep the weighing Id of their
			// source line.
			Assert.Equal(("RETIRADA CFME REQUISIÇÃO NR. 12", 12, "RequisicaoDeMateriais", (int?)8), (movimentos[0].Historico, movimentos[0].IdOrigem, movimentos[0].Origem, movimentos[0].IdPesagem));
		}

		[Fact]
		public void RetiradaDeMaterialDesconhecidoFalha()
		{
			var retirada = new RetiradaDeMaterialDTO { Movimentos = new List<RetiradaDeMaterialDTO.Movimento> { new RetiradaDeMaterialDTO.Movimento { IdItem = 99, NomeDoItem = "CALCÁRIO", Quantidade = 1 } } };

			// An item absent from the item list fails, and the message uses the name from the
			// withdrawal line.
			var erro = Assert.Throws<Exception>(() => fabrica.Cria(retirada, 6, new[] { Item(20, "ADUBO") }, new SaldoDeEstoqueDTO[0], 3));

			Assert.Equal("Material CALCÁRIO não encontrado!", erro.Message);
		}

		private static MovimentoDeEstoqueDTO Mov(int idItem, string natureza, decimal quantidade, decimal valor) =>
			new MovimentoDeEstoqueDTO { IdItem = idItem, Natureza = natureza, Quantidade = quantidade, Valor = valor };

		private static DevolucaoDeMaterialDTO Devolucao(decimal quantidade) => new DevolucaoDeMaterialDTO
		{
			IdRequisicaoDeMaterial = 12, Data = new DateTime(2024, 6, 5),
			Movimentos = new List<DevolucaoDeMaterialDTO.Movimento> { new DevolucaoDeMaterialDTO.Movimento { IdItem = 20, Quantidade = quantidade } }
		};

		[Fact]
		public void CriaEntradaDaDevolucaoAoCustoLiquidoDaRequisicao()
		{
			// For item 20 the requisition holds 4 out at 130 and 1 back at 30, a net 3 units worth
			// 100; the item 21 movement must not count.
			var requisicao = new RequisicaoDeMaterialDTO
			{
				IdLocalDeArmazenagem = 6,
				Movimentos = new List<MovimentoDeEstoqueDTO> { Mov(20, "SAIDA", 4, 130m), Mov(20, "ENTRADA", 1, 30m), Mov(21, "SAIDA", 5, 999m) }
			};

			var entrada = Assert.Single(fabrica.Cria(Devolucao(1), requisicao, new[] { Item(20, "ADUBO") }, 3));

			// Returning 1 unit values it at the net cost 100 / 3 = 33.3333, rounded to 33.33, in
			// the requisition's storage location.
			Assert.Equal(("ENTRADA", 20, 6, 1m, 33.33m, 33.3333m), (entrada.Natureza, entrada.IdItem, entrada.IdLocal, entrada.Quantidade, entrada.Valor, entrada.CustoMedio));
			Assert.Equal(("DEVOLUÇÃO CFME REQUISIÇÃO NR. 12", 12, new DateTime(2024, 6, 5)), (entrada.Historico, entrada.IdOrigem, entrada.DataReferencia));
		}

		[Theory]
		[InlineData(false, "Material ADUBO sem movimento!")]
		[InlineData(true, "Devolução do material ADUBO excede a quantidade retirada")]
		public void DevolucaoSemRetiradaPendenteFalha(bool jaDevolvido, string mensagem)
		{
			// With no movement for item 20, the return has nothing to match. With 2 out and 2
			// already back, any further return exceeds what was taken.
			var movimentos = jaDevolvido ? new List<MovimentoDeEstoqueDTO> { Mov(20, "SAIDA", 2, 50m), Mov(20, "ENTRADA", 2, 50m) } : new List<MovimentoDeEstoqueDTO> { Mov(21, "SAIDA", 2, 50m) };
			var requisicao = new RequisicaoDeMaterialDTO { Movimentos = movimentos };

			var erro = Assert.Throws<Exception>(() => fabrica.Cria(Devolucao(1), requisicao, new[] { Item(20, "ADUBO") }, 3));

			Assert.Equal(mensagem, erro.Message);
		}

		[Fact]
		public void CriaSaidaDoConsumoDeRacao()
		{
			var consumo = new ConsumoDeRacaoDTO
			{
				Id = 40, DataDeReferencia = new DateTime(2024, 7, 1), IdItemDeEstoque = 20, NomeDoItemDeEstoque = "RAÇÃO",
				IdLocalDeArmazenagem = 6, NomeDoCentroDeCusto = "GALPÃO 2", Quantidade = 300
			};

			var mov = fabrica.Cria(consumo, new ItemDeEstoqueBO { IdUnidade = 9 }, Saldo(1000, 1.2345m, 1234.50m), 3);

			// The consumption is valued at 300 × 1.2345 = 370.35, and the movement carries the
			// item's unit of measure.
			Assert.Equal(("SAIDA", 20, 6, 300m, 370.35m, 1.2345m), (mov.Natureza, mov.IdItem, mov.IdLocal, mov.Quantidade, mov.Valor, mov.CustoMedio));
			Assert.Equal(("CONSUMO DE RAÇÃO EM GALPÃO 2 NESTA DATA", "ConsumoDiarioDeRacao", 40, 9), (mov.Historico, mov.Origem, mov.IdOrigem, mov.IdUnidadeDeMedida));
			// The movement is booked as the program hands it on: its item and location load from the repository.
			var repositorio = Substitute.For<IRepositorio>();
			// Only the stock group's cost account (820), its asset account (810) and the
			// location's company feed the entry.
			repositorio.ItensDeEstoque.Consulta(20).Returns(new ItemDeEstoqueBO { GrupoDeEstoque = new GrupoDeEstoqueBO { IdContaContabil = 810, IdCustoDespesa = 820 } });
			repositorio.ItensDeEstoque.Consulta(21).Returns(new ItemDeEstoqueBO { GrupoDeEstoque = new GrupoDeEstoqueBO { IdContaContabil = 811, IdCustoDespesa = 821 } });
			repositorio.LocaisDeArmazenagem.Consulta(6).Returns(new LocalDeArmazenagemBO { IdEmpresa = 2 });
			mov.Repositorio = repositorio;
			var lancamento = new LancamentoContabil1Factory().Cria(consumo, mov, new CentroDeCustoBO { IdUnidade = 5 });
			// The entry debits the group's cost account and credits its asset account for the
			// movement value, under the storage location's company.
			Assert.Equal(("D 820 370,35|C 810 370,35", 2), (LancamentosContabeisTests.Linhas(lancamento), lancamento.IdEmpresa));

			var avisos = new List<string>();
			// The handler reads ItemDeEstoque during the IdItem notification. Seeing 811 proves
			// that item 21 is loaded before listeners are told, and only one notification is
			// raised.
			mov.PropertyChanged += (s, e) => avisos.Add(e.PropertyName + " " + mov.ItemDeEstoque.GrupoDeEstoque.IdContaContabil);
			mov.IdItem = 21;
			Assert.Equal(new[] { "IdItem 811" }, avisos);
		}
	}
}
