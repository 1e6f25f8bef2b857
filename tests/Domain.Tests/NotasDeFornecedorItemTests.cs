/*
 * Covers the behaviour of a single supplier invoice item, the nested Item type imported with using
 * static, and of its Retencao. The tests check validation against units of measure, the rounding
 * of calculated values, unit conversion, foreign currency value and cloning. Validation gathers
 * all failures into one exception message with one failure per line, and Erros splits it back into
 * an array so that the order and the full set of messages can be compared.
 */
using System;
using System.Linq;
using DataTransfer.DTO;
using Xunit;
using static Domain.bo.NotaFiscalDeFornecedorBO;

namespace Domain.Tests
{
	public class NotasDeFornecedorItemTests
	{
		/// <summary>
		/// Unit 2 names unit 1 as its basic unit, so it is accepted for an item stored in unit 1;
		/// unit 3 has no link to unit 1.
		/// </summary>
		static readonly UnidadeDeMedidaDTO[] Unidades =
		{
			new UnidadeDeMedidaDTO { Id = 1 },
			new UnidadeDeMedidaDTO { Id = 2, IdUnidadeBasica = 1 },
			new UnidadeDeMedidaDTO { Id = 3 }
		};

		static string[] Erros(Action acao)
		{
			// Splitting on both CR and LF and dropping empty entries works whether the messages
			// are separated by "\r\n" or "\n".
			return Assert.Throws<Exception>(acao).Message.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		[Fact]
		public void ValidaItemDeEstoqueExigeUnidadeCompativelValoresELocal()
		{
			// A stock item with a quantity but no values and no storage location, bought in unit 3
			// while the product is stored in unit 1.
			var item = new Item { Destino = "Estoque", ItemDeEstoque = new ItemDeEstoqueDTO { Id = 1, Nome = "Adubo", IdUnidade = 1 }, UnidadeDeMedida = Unidades[2], Quantidade = 2M };

			Assert.Equal(new[]
			{
				"A unidade de medida informada não é compatível com a unidade de armazenagem do produto Adubo!",
				"Valor unitário não informado!",
				"Valor bruto não informado!",
				"Valor líquido não informado!",
				"Local de armazenagem não informado!"
			}, Erros(() => item.Valida(Unidades, false)));
			// A stock item left empty reports the missing item and unit, but no missing unit
			// price, unlike the previous item, which has a quantity of 2.
			Assert.Equal(new[] { "Item de estoque não informado!", "Unidade de medida não informada!", "Valor bruto não informado!", "Valor líquido não informado!", "Local de armazenagem não informado!" },
				Erros(() => new Item { Destino = "Estoque" }.Valida(Unidades, false)));

			// Switching to unit 2, whose basic unit is 1, plus filling in the values and location,
			// makes the same item pass.
			item.UnidadeDeMedida = Unidades[1];
			item.ValorUnitario = 5M;
			item.Valor = item.ValorLiquido = 10M;
			item.IdLocalDeArmazenagem = 4;
			item.Valida(Unidades, false);
		}

		[Theory]
		[InlineData("Hora", true, true)]
		[InlineData("Km", true, true)]
		[InlineData("Hora", false, false)]
		[InlineData("Mês", true, false)]
		public void ValidaManutencaoExigeImobilizadoELeituraQuandoPedida(string unidadeDeTrabalho, bool obrigatorio, bool exigeLeitura)
		{
			var item = new Item { Destino = "Manutenção corretiva de ativo fixo", Especificacoes = "Troca de óleo", Valor = 10M, ValorLiquido = 10M, UnidadeDeTrabalho = unidadeDeTrabalho };

			// A reading is demanded only for "Hora" and "Km" work units and only when the flag is
			// true; otherwise only the missing fixed asset item is reported.
			var esperado = new[] { "Item do imobilizado não informado!", "Leitura do horímetro/odômetro não informada!" }.Take(exigeLeitura ? 2 : 1);
			Assert.Equal(esperado, Erros(() => item.Valida(Unidades, obrigatorio)));
		}

		[Fact]
		public void CalculaValorUnitarioELiquidoDoItem()
		{
			var item = new Item { Quantidade = 3M, ValorUnitario = 12.3456M, ValorIpi = 10M, ValorIcmsSt = 5M, ValorFrete = 3M, ValorSeguro = 2M, ValorOutrasDespesas = 1M, ValorDesconto = 6M };

			// 3 × 12.3456 = 37.0368, rounded to 37.04.
			item.CalculaValor();
			Assert.Equal(37.04M, item.Valor);
			item.CalculaValorLiquido();
			// Additions of 10 + 5 + 3 + 2 + 1 minus the discount of 6 give 15, and 37.04 + 15 =
			// 52.04.
			Assert.Equal((15M, 52.04M), (item.ValorAcrescimosEDescontos, item.ValorLiquido));
			item.Valor = 100M;
			item.CalculaValorUnitario();
			// 100 ÷ 3 gives a unit value rounded to four decimals, 33.3333. With a quantity of
			// zero the unit value becomes 0 instead of a division error.
			Assert.Equal(33.3333M, item.ValorUnitario);
			item.Quantidade = 0M;
			item.CalculaValorUnitario();
			Assert.Equal(0M, item.ValorUnitario);
		}

		[Fact]
		public void CalculaQuantidadeEquivalenteEValorEmMoedaEstrangeira()
		{
			var item = new Item { Quantidade = 3M, ValorUnitarioMedioDaOrdemDeCompra = 2.5M };

			// 3 × 12 ÷ 5 = 7.20 units in the purchase order's unit, and 7.20 × the average order
			// price 2.5 = 18.00 in the order's currency.
			decimal equivalente = item.CalculaQuantidadeEquivalente(new UnidadeDeMedidaDTO { Multiplo = 12M }, new UnidadeDeMedidaDTO { Multiplo = 5M });

			Assert.Equal(7.20M, equivalente);
			Assert.Equal(18.00M, item.CalculaValorEmMoedaEstrangeira(equivalente));
		}

		[Fact]
		public void ClonaCopiaOItemComClassificacaoIndependente()
		{
			var estoque = new ItemDeEstoqueDTO { Id = 40, Nome = "Adubo" };
			var origem = new Item { Id = 9, Destino = "Estoque", Quantidade = 2M, Valor = 20M, ValorLiquido = 21M, IdLocalDeArmazenagem = 4, IdMoedaDaOrdemDeCompra = 2, ItemDeEstoque = estoque, UnidadeDeMedida = Unidades[1], ClassificacaoContabil = new ClassificacaoContabilDTO { IdEmpresa = 7 } };
			origem.ClassificacaoContabil.Itens.Add(new ClassificacaoContabilDTO.Item { IdContaContabil = 101, Valor = 21M });

			// The scalar fields are copied and ItemDeEstoque is the same instance. IdItem and
			// IdUnidade are read from the stock item (40) and the unit (2). The accounting
			// classification is a separate copy, so editing the copy's line leaves the original's
			// 21 unchanged.
			Item copia = origem.Clona();
			copia.ClassificacaoContabil.Itens[0].Valor = 1M;

			Assert.Equal((9, "Estoque", 2M, 20M, 21M, 4, 2), (copia.Id, copia.Destino, copia.Quantidade, copia.Valor, copia.ValorLiquido, copia.IdLocalDeArmazenagem, copia.IdMoedaDaOrdemDeCompra));
			Assert.Same(estoque, copia.ItemDeEstoque);
			Assert.Equal((40, 2), (copia.IdItem, copia.IdUnidade));
			Assert.Equal((7, 101), (copia.ClassificacaoContabil.IdEmpresa, copia.ClassificacaoContabil.Itens[0].IdContaContabil));
			Assert.Equal(21M, origem.ClassificacaoContabil.Itens.Single().Valor);
		}

		[Fact]
		public void RetencaoCalculaValorECloneCopiaOsDados()
		{
			var retencao = new Retencao { Id = 3, TimeStamp = new byte[] { 1 }, NomeDoImposto = "IRRF", Percentagem = 1.5M };

			// 1234.56 × 1.5% = 18.5184, rounded to 18.52.
			retencao.CalculaValor(1234.56M);
			Retencao clone = retencao.Clone();

			Assert.Equal(18.52M, retencao.Valor);
			Assert.NotSame(retencao, clone);
			Assert.Equal((3, "IRRF", 1.5M, 18.52M), (clone.Id, clone.NomeDoImposto, clone.Percentagem, clone.Valor));
			// The clone is a new object, but its TimeStamp is the same array instance as the
			// original's.
			Assert.Same(retencao.TimeStamp, clone.TimeStamp);
		}
	}
}
