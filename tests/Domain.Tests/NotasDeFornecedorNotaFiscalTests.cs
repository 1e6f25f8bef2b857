/*
 * Exercises a whole supplier invoice in NotaFiscalDeFornecedorBO. Its validation reports all
 * failures at once, it round-trips through DataContractSerializer, and its totals feed the freight
 * split. The tests also cover retention calculation, cloning and merging, index-based item
 * extraction and matching items with debit partidas to build their accounting classification.
 * Foreign currency conversion, destination clean-up and several summary properties are checked as
 * well. The static helpers build a note with company 7 and the normal entry type, plus items whose
 * unit, gross and net values are all equal, so each test changes only what it checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Domain.bo;
using Infra.Type;
using Xunit;
using static Domain.bo.NotaFiscalDeFornecedorBO;

namespace Domain.Tests
{
	public class NotasDeFornecedorNotaFiscalTests
	{
		static Item NovoItem(int id, decimal valorLiquido, string destino = "Uso e consumo")
		{
			// A quantity of 1 with equal unit, gross and net values plus a specification is enough
			// for a non-stock item to pass item validation.
			return new Item { Id = id, Destino = destino, Especificacoes = "Peças", Quantidade = 1, ValorUnitario = valorLiquido, Valor = valorLiquido, ValorLiquido = valorLiquido };
		}

		static NotaFiscalDeFornecedorBO NovaNota(params Item[] itens)
		{
			// The item and retention lists are created here and then filled.
			var nota = new NotaFiscalDeFornecedorBO { Itens = new ExtendedBindingList<Item>(), Retencoes = new ExtendedBindingList<Retencao>(), IdTipoDeEntrada = TipoDeEntradaVO.Normal.Id, IdEmpresa = 7 };
			foreach (Item item in itens) nota.Itens.Add(item);
			return nota;
		}

		static Retencao NovaRetencao(string nome, decimal percentagem, decimal valor = 0M)
		{
			return new Retencao { NomeDoImposto = nome, Percentagem = percentagem, Valor = valor };
		}

		static string[] Linhas(Item item)
		{
			// Each classification line is written as account:cost center:value, and null ids print
			// as nothing, so "::100" is a line for 100 with neither an account nor a cost center.
			return item.ClassificacaoContabil.Itens.Select(l => $"{l.IdContaContabil}:{l.IdCentroDeCusto}:{l.Valor}").ToArray();
		}

		[Fact]
		public void ValidaAceitaNotaCompleta()
		{
			var nota = NovaNota(NovoItem(1, 100M));
			nota.DataDeEntrada = DateTime.Today;
			nota.DataDeEmissao = DateTime.Today.AddDays(-2);
			nota.NumeroNotaFiscal = 123;
			nota.SerieNotaFiscal = "1";
			nota.IdFornecedor = 5;
			nota.ValorLiquido = 100M;

			// Record.Exception returns null when nothing is thrown; an empty unit list is enough
			// because the item is not a stock item.
			Assert.Null(Record.Exception(() => nota.Valida(new UnidadeDeMedidaDTO[0], false)));
		}

		[Fact]
		public void SerializaNotaComItensERetencoesPeloContratoDeDados()
		{
			var nota = NovaNota(NovoItem(1, 600M), NovoItem(2, 400M));
			nota.NumeroNotaFiscal = 321;
			nota.Retencoes.Add(NovaRetencao("IRRF", 1.5M, 15M));
			var serializador = new System.Runtime.Serialization.DataContractSerializer(typeof(NotaFiscalDeFornecedorBO));
			var fluxo = new System.IO.MemoryStream();

			serializador.WriteObject(fluxo, nota);
			// The stream must be rewound after writing, or ReadObject would start reading at the
			// end.
			fluxo.Position = 0;
			var copia = (NotaFiscalDeFornecedorBO)serializador.ReadObject(fluxo);

			Assert.Equal((321, 7), (copia.NumeroNotaFiscal, copia.IdEmpresa.Value));
			Assert.Equal(new[] { (1, 600M, "Peças"), (2, 400M, "Peças") }, copia.Itens.Select(i => (i.Id, i.ValorLiquido, i.Especificacoes)));
			Assert.Equal(("IRRF", 1.5M, 15M), (copia.Retencoes[0].NomeDoImposto, copia.Retencoes[0].Percentagem, copia.Retencoes[0].Valor));
		}

		[Fact]
		public void ValidaListaCadaFalhaEmSuaLinhaERecusaItemInvalido()
		{
			Item milho = NovoItem(2, 10M), soja = NovoItem(3, 10M);
			milho.ItemDeEstoque = new ItemDeEstoqueDTO { Id = 1, Nome = "Milho", PesagemObrigatoria = true };
			soja.ItemDeEstoque = new ItemDeEstoqueDTO { Id = 2, Nome = "Soja", PesagemObrigatoria = true };
			// The empty Item is at index 0 and is reported as "Item 1", so item messages use
			// positions starting at 1. Milho and Soja are valid items that only add the weighing
			// rule.
			var nota = NovaNota(new Item(), milho, soja);
			nota.IdTipoDeEntrada = 0;
			nota.IdEmpresa = null;
			// A future entry date, an unset emission date and a due date in 1800 each yield their
			// own date message. A type id of 0 counts as not informed, and a null company shows up
			// as a missing recipient.
			nota.DataDeEntrada = DateTime.Today.AddDays(1);
			nota.DataDeVencimento = new DateTime(1800, 1, 1);

			var erro = Assert.Throws<Exception>(() => nota.Valida(new UnidadeDeMedidaDTO[0], false));

			Assert.Equal(new[]
			{
				"A data de entrada não pode estar no futuro!",
				"Data de emissão inválida!",
				"Data de vencimento inválida!",
				"É necessário informar o número e série da nota fiscal!",
				"Tipo de entrada não informado!",
				"Fornecedor não informado!",
				"Destinatário não informado!",
				"O valor total da nota não pode ser zero!",
				"Item 1: Especificação não informada!",
				"Item 1: Valor bruto não informado!",
				"Item 1: Valor líquido não informado!",
				"A pesagem de Milho, Soja é obrigatória!"
			}, erro.Message.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
		}

		[Fact]
		public void CalculaRateiaOFretePeloValorLiquidoComORestoNoUltimoItem()
		{
			// ValorLiquido is stale: the IPI was edited after it was last computed.
			var primeiro = new Item { Valor = 90M, ValorIpi = 15M, ValorDesconto = 5M, ValorLiquido = 80M };
			var nota = NovaNota(primeiro, NovoItem(2, 200M), NovoItem(3, 200M));
			nota.ValorDoDesconto = 20M;
			nota.ValorTotalDasRetencoes = 30M;
			nota.ConhecimentoDeTransporte = new ConhecimentoDeTransporteDTO { ValorTotalLiquido = 10.01M };

			// The first item's net is recomputed as 90 + 15 − 5 = 100, so the items add up to 500
			// net and 490 gross. The note's net is 500 − 20 discount − 30 retentions = 450.
			nota.Calcula();

			Assert.Equal((490M, 500M, 450M), (nota.ValorTotalDosProdutos, nota.ValorLiquidoDosItens, nota.ValorLiquido));
			Assert.Equal(10M, primeiro.ValorAcrescimosEDescontos);
			// The freight of 10.01 is split by item net value: 100/500 × 10.01 = 2.002 → 2.00 and
			// 200/500 × 10.01 = 4.004 → 4.00. The last item gets the remainder, 10.01 − 6.00 =
			// 4.01.
			Assert.Equal(new[] { 2.00M, 4.00M, 4.01M }, nota.Itens.Select(i => i.ValorRateioFrete));
			Assert.Equal(new[] { 102.00M, 204.00M, 204.01M }, nota.Itens.Select(i => i.ValorFinalLiquido));
		}

		[Fact]
		public void CalculaSemFreteMantemOLiquidoENotaZeradaZeraOsItens()
		{
			var nota = NovaNota(NovoItem(1, 100M));
			// With no transport document, a leftover freight share of 3 is reset to 0, and the
			// final net stays equal to the item's net of 100.
			nota.Itens[0].ValorRateioFrete = 3M;
			nota.Calcula();
			Assert.Equal((0M, 100M), (nota.Itens[0].ValorRateioFrete, nota.Itens[0].ValorFinalLiquido));

			var item = new Item { Valor = 100M, ValorIpi = 5M, ValorFrete = 2M, ValorLiquido = 107M };
			var zerada = NovaNota(item);
			// A note discount equal to the whole 107 brings the note to 0, and Calcula then zeroes
			// the item's IPI, freight, net and final net as well.
			zerada.ValorDoDesconto = 107M;
			zerada.Calcula();
			Assert.Equal(0M, zerada.ValorLiquido);
			Assert.Equal((0M, 0M, 0M, 0M), (item.ValorIpi, item.ValorFrete, item.ValorLiquido, item.ValorFinalLiquido));
		}

		[Fact]
		public void CalculaValoresDasRetencoesSobreABaseETotaliza()
		{
			var nota = NovaNota();
			nota.Retencoes.Add(NovaRetencao("IRRF", 1.5M));
			nota.Retencoes.Add(NovaRetencao("PIS", 0.65M));
			nota.ValorDaBaseDeCalculoDasRetencoes = 1234.56M;

			nota.CalculaValoresDasRetencoes();

			// 1234.56 × 1.5% = 18.5184 → 18.52 and 1234.56 × 0.65% = 8.02464 → 8.02, giving a
			// total of 2.15% and 26.54.
			Assert.Equal(new[] { 18.52M, 8.02M }, nota.Retencoes.Select(r => r.Valor));
			Assert.Equal((2.15M, 26.54M), (nota.PercentagemTotalDasRetencoes, nota.ValorTotalDasRetencoes));
			// The retention list still raises change notifications once the calculation is done.
			Assert.True(nota.Retencoes.RaiseListChangedEvents);
		}

		[Fact]
		public void CalculaTotalDasRetencoesSomaOsValoresInformados()
		{
			var nota = NovaNota();
			nota.Retencoes.Add(NovaRetencao("ISS", 2M, 40M));
			nota.Retencoes.Add(NovaRetencao("INSS", 11M, 3.3M));

			// The values already present are summed as they are, 40 + 3.3 = 43.3, without being
			// recomputed from the percentages.
			nota.CalculaTotalDasRetencoes();

			Assert.Equal((13M, 43.3M), (nota.PercentagemTotalDasRetencoes, nota.ValorTotalDasRetencoes));
		}

		[Fact]
		public void ClonaRetencoesDevolveCopiasIndependentes()
		{
			var nota = NovaNota();
			nota.Retencoes.Add(NovaRetencao("IRRF", 1.5M, 15M));

			// Each copy is independent, so changing one leaves the note's own retention at 15.
			List<Retencao> copias = nota.ClonaRetencoes();
			copias[0].Valor = 99M;

			Assert.Equal(("IRRF", 1.5M), (copias[0].NomeDoImposto, copias[0].Percentagem));
			Assert.Equal(15M, nota.Retencoes[0].Valor);
		}

		[Fact]
		public void MergeRetencoesSegueOsImpostosInformados()
		{
			var nota = NovaNota();
			Retencao irrf = NovaRetencao("IRRF", 1.5M, 15M);
			nota.Retencoes.Add(NovaRetencao("ISS", 2M, 20M));
			nota.Retencoes.Add(irrf);

			// The result follows the given names and their order. The existing IRRF instance is
			// kept, CSLL is added with zero percentage and value, and ISS is dropped because it is
			// not listed.
			nota.MergeRetencoes(new[] { "CSLL", "IRRF" });

			Assert.Equal(new[] { "CSLL", "IRRF" }, nota.Retencoes.Select(r => r.NomeDoImposto));
			Assert.Equal((0M, 0M), (nota.Retencoes[0].Percentagem, nota.Retencoes[0].Valor));
			Assert.Same(irrf, nota.Retencoes[1]);
		}

		[Fact]
		public void ExtraiRetencaoPeloNomeDoImposto()
		{
			var nota = NovaNota();
			Retencao pis = NovaRetencao("PIS", 0.65M);
			nota.Retencoes.Add(NovaRetencao("IRRF", 1.5M));
			nota.Retencoes.Add(pis);

			// The lookup returns the note's own instance, and null when no retention has that tax
			// name.
			Assert.Same(pis, nota.ExtraiRetencao("PIS"));
			Assert.Null(nota.ExtraiRetencao("COFINS"));
		}

		[Fact]
		public void ExtraiItensPelosIndices()
		{
			var nota = NovaNota(NovoItem(1, 1M), NovoItem(2, 2M), NovoItem(3, 3M));

			// Items come back in the order of the given indexes. A null index list yields an empty
			// result, and an index past the end throws ArgumentOutOfRangeException.
			Assert.Equal(new[] { 3, 1 }, nota.ExtraiItens(new[] { 2, 0 }).Select(i => i.Id));
			Assert.Empty(nota.ExtraiItens(null));
			Assert.Throws<ArgumentOutOfRangeException>(() => nota.ExtraiItens(new[] { 3 }));
		}

		[Fact]
		public void CarregaClassificacoesContabeisSemLancamentoClassificaOValorLiquidoSemConta()
		{
			var nota = NovaNota(NovoItem(1, 100M), NovoItem(2, 50M));

			// Without an accounting entry, each item gets a classification for company 7 with one
			// line holding its net value and no account.
			nota.CarregaClassificacoesContabeis();

			Assert.All(nota.Itens, i => Assert.Equal(7, i.ClassificacaoContabil.IdEmpresa));
			Assert.Equal(new[] { "::100" }, Linhas(nota.Itens[0]));
			Assert.Equal(new[] { "::50" }, Linhas(nota.Itens[1]));

			var anterior = new ClassificacaoContabilDTO();
			var debito = NovaNota(NovoItem(1, 100M));
			// For the automatic debit entry type, an existing classification is left in place as
			// the same instance.
			debito.IdTipoDeEntrada = TipoDeEntradaVO.DebitoAutomatico.Id;
			debito.Itens[0].ClassificacaoContabil = anterior;
			debito.CarregaClassificacoesContabeis();
			Assert.Same(anterior, debito.Itens[0].ClassificacaoContabil);
		}

		[Fact]
		public void CarregaClassificacoesContabeisCasaItensComAsPartidasDeDebito()
		{
			var estoque = NovoItem(12, 500M, "Estoque");
			var anterior = new ClassificacaoContabilDTO();
			estoque.ClassificacaoContabil = anterior;
			var porValorBruto = NovoItem(11, 85M);
			porValorBruto.Valor = 80M;
			var nota = NovaNota(NovoItem(10, 300M), porValorBruto, estoque, NovoItem(13, 30M), NovoItem(14, 70M));
			nota.LancamentoContabil = new LancamentoContabilDTO();
			// Only debit partidas are matched; the credit of 1000 on account 200 is ignored.
			nota.LancamentoContabil.AdicionaPartidas(new[]
			{
				new LancamentoContabilDTO.Partida { IdContaContabil = 101, IdCentroDeCustos = 5, ValorDebito = 200M, TipoDeVinculo = "Item NF Fornecedor", IdVinculo = 10 },
				new LancamentoContabilDTO.Partida { IdContaContabil = 200, ValorCredito = 1000M },
				new LancamentoContabilDTO.Partida { IdContaContabil = 103, ValorDebito = 80M },
				new LancamentoContabilDTO.Partida { IdContaContabil = 102, ValorDebito = 100M, TipoDeVinculo = "Item NF Fornecedor", IdVinculo = 10 },
				new LancamentoContabilDTO.Partida { IdContaContabil = 105, ValorDebito = 500M, TipoDeVinculo = "Item NF Fornecedor", IdVinculo = 12 },
				new LancamentoContabilDTO.Partida { IdContaContabil = 104, ValorDebito = 100M }
			});

			nota.CarregaClassificacoesContabeis();

			// Item 10 receives both partidas linked to it through "Item NF Fornecedor" and
			// IdVinculo 10, 200 + 100 = 300, its net value.
			Assert.Equal(new[] { "101:5:200", "102::100" }, Linhas(nota.Itens[0]));
			// Item 11 has a net of 85 but a gross of 80, and it receives the unlinked 80 debit on
			// account 103.
			Assert.Equal(new[] { "103::80" }, Linhas(nota.Itens[1]));
			// The stock item keeps its own classification even though partida 105 is linked to it.
			Assert.Same(anterior, estoque.ClassificacaoContabil);
			Assert.Equal(new[] { "104::30" }, Linhas(nota.Itens[3]));
			// Items 13 and 14 both land on the unlinked 100 debit on account 104, each with its
			// own value, 30 + 70 = 100.
			Assert.Equal(new[] { "104::70" }, Linhas(nota.Itens[4]));
		}

		[Fact]
		public void CarregaClassificacoesContabeisDaAoItemAsPartidasQueSomamSeuValor()
		{
			var nota = NovaNota(NovoItem(1, 150M));
			nota.LancamentoContabil = new LancamentoContabilDTO();
			nota.LancamentoContabil.AdicionaPartidas(new[]
			{
				new LancamentoContabilDTO.Partida { IdContaContabil = 101, ValorDebito = 100M },
				new LancamentoContabilDTO.Partida { IdContaContabil = 102, ValorDebito = 50M }
			});

			nota.CarregaClassificacoesContabeis();

			// Two unlinked debits that add up to the item's 150 are both given to it, each with
			// its own value.
			Assert.Equal(new[] { "101::100", "102::50" }, Linhas(nota.Itens[0]));
		}

		[Fact]
		public void CalculaValorEmMoedaEstrangeiraConverteItensDeOrdemEmOutraMoeda()
		{
			var dolar = new Item { Quantidade = 3M, IdUnidade = 1, IdUnidadeDeMedidaDaOrdemDeCompra = 2, IdMoedaDaOrdemDeCompra = 2, ValorUnitarioMedioDaOrdemDeCompra = 2.5M };
			var real = new Item { Quantidade = 3M, IdUnidade = 1, IdUnidadeDeMedidaDaOrdemDeCompra = 2, IdMoedaDaOrdemDeCompra = 1, ValorUnitarioMedioDaOrdemDeCompra = 2.5M };
			var nota = NovaNota(dolar, real);
			var unidades = new[] { new UnidadeDeMedidaDTO { Id = 1, Multiplo = 12M }, new UnidadeDeMedidaDTO { Id = 2, Multiplo = 5M } };

			// The first item's order uses currency 2 and gets 3 × 12 ÷ 5 × 2.5 = 18.00. The item
			// with currency 1 is left with null.
			nota.CalculaValorEmMoedaEstrangeira(unidades);

			Assert.Equal(18.00M, dolar.ValorLiquidoEmMoedaEstrangeira);
			Assert.Null(real.ValorLiquidoEmMoedaEstrangeira);
			dolar.IdUnidade = 9;
			// An item unit id missing from the given list throws instead of being skipped.
			var erro = Assert.Throws<Exception>(() => nota.CalculaValorEmMoedaEstrangeira(unidades));
			Assert.Equal("Unidade de medida do item da nota não encontrada!", erro.Message);
		}

		[Fact]
		public void SuprimeDebitosRemoveAsLinhasDasClassificacoes()
		{
			var nota = NovaNota(NovoItem(1, 100M), NovoItem(2, 50M));
			nota.CarregaClassificacoesContabeis();
			// The third item is added after loading, so it has no classification when debits are
			// suppressed.
			nota.Itens.Add(NovoItem(3, 10M));

			// Both the note-level classification line list and each item's classification lines
			// end up empty, and the item without a classification does not make the call fail.
			nota.SuprimeDebitos();

			Assert.Empty(nota.ItensDaClassificacaoContabil);
			Assert.Empty(nota.Itens[0].ClassificacaoContabil.Itens);
		}

		[Theory]
		[InlineData("Estoque", true, false)]
		[InlineData("Manutenção preventiva de ativo fixo", false, true)]
		[InlineData("Uso e consumo", false, false)]
		public void AtribuiDestinoLimpaOsDadosDosOutrosDestinos(string destino, bool mantemLocal, bool mantemImobilizado)
		{
			var item = new Item { IdLocalDeArmazenagem = 3, NomeDoLocalDeArmazenagem = "Silo", IdItemDeImobilizado = 8, DescricaoDeItemDeImobilizado = "Trator", Especialidade = "Mecânica", LeituraHorimetro = 120M, CodigoDeFrota = "T1" };
			var nota = NovaNota(item);

			nota.AtribuiDestino(destino);

			Assert.Equal(destino, item.Destino);
			// Only "Estoque" keeps the storage location, only fixed asset maintenance keeps the
			// asset data, and any other destination clears both. The hour-meter reading goes back
			// to 0 rather than null.
			Assert.Equal(mantemLocal ? ((int?)3, "Silo") : (null, null), (item.IdLocalDeArmazenagem, item.NomeDoLocalDeArmazenagem));
			Assert.Equal(mantemImobilizado ? ((int?)8, "Trator", "Mecânica", 120M, "T1") : (null, null, null, 0M, null),
				(item.IdItemDeImobilizado, item.DescricaoDeItemDeImobilizado, item.Especialidade, item.LeituraHorimetro, item.CodigoDeFrota));
		}

		[Theory]
		[InlineData("12345678000195", "12.345.678/0001-95")]
		[InlineData("12345678901", "123.456.789-01")]
		[InlineData("1234", "")]
		[InlineData(null, "")]
		public void CnpjCpfFormatadoDoFornecedorUsaAMascaraDoTamanho(string cnpjCpf, string esperado)
		{
			// A 14-digit value gets the CNPJ mask and an 11-digit value the CPF mask; any other
			// length, or null, gives an empty string.
			Assert.Equal(esperado, new NotaFiscalDeFornecedorBO { CnpjCpfDoFornecedor = cnpjCpf }.CnpjCpfFormatadoDoFornecedor);
		}

		[Fact]
		public void PropriedadesCalculadasResumemOsItens()
		{
			var kg = new UnidadeDeMedidaDTO { Id = 1, FatorDeConversaoParaKg = 1M };
			var saca = new UnidadeDeMedidaDTO { Id = 2, FatorDeConversaoParaKg = 60M };
			var nota = NovaNota(
				new Item { IdOrdemDeCompra = 5, NomeDoLocalDeArmazenagem = "Silo 1", UnidadeDeMedida = saca, Quantidade = 3M, ValorDesconto = 4M },
				new Item { IdOrdemDeCompra = 0, UnidadeDeMedida = kg, Quantidade = 10M },
				new Item { IdOrdemDeCompra = 3, NomeDoLocalDeArmazenagem = "Silo 2", Quantidade = 7M, ValorDesconto = 1M },
				new Item { IdOrdemDeCompra = 5, NomeDoLocalDeArmazenagem = "Silo 1" });
			nota.ChaveDeAcesso = "41240112345678000195550010000012341000012345";
			nota.ValorLiquido = 300M;
			nota.ValorIntegrado = 120M;

			// The 44-digit access key is shown in groups of four separated by spaces.
			Assert.Equal("4124 0112 3456 7800 0195 5500 1000 0012 3410 0001 2345", nota.ChaveDeAcessoFormatada);
			// Purchase order ids of 0 are left out and repeats appear once, in first-seen order;
			// location names follow the same rule and skip items with none.
			Assert.Equal("5, 3", nota.NumerosDasOrdensDeCompra);
			Assert.Equal("Silo 1, Silo 2", nota.NomeDoLocalDeArmazenagem);
			Assert.Equal(5M, nota.ValorTotalDosDescontos);
			// 3 sacks × 60 + 10 kg × 1 = 190; the item without a unit adds nothing to the weight.
			Assert.Equal(190, nota.PesoLiquido);
			// 300 net minus 120 already integrated leaves 180 to integrate.
			Assert.Equal(180M, nota.SaldoAIntegrarComFinanceiro);
		}

		[Theory]
		[InlineData("Normal", 0)]
		[InlineData("DespesasReembolsaveis", 280)]
		[InlineData("DespesasReembolsaveisGestaoDeFrotas", 290)]
		[InlineData(null, 0)]
		public void ValorReembolsavelDependeDoTipoDeEntrada(string tipoDeEntrada, int esperado)
		{
			var nota = NovaNota(new Item { ValorDesconto = 10M, ValorNaoReembolsavel = 20M });
			// The entry type is looked up by field name through reflection on TipoDeEntradaVO; a
			// null name stands for id 0.
			nota.IdTipoDeEntrada = tipoDeEntrada == null ? 0 : ((TipoDeEntradaVO)typeof(TipoDeEntradaVO).GetField(tipoDeEntrada).GetValue(null)).Id;
			nota.ValorLiquido = 300M;

			// With a net of 300 and one item with a discount of 10 and 20 non-reimbursable, the
			// two reimbursable types give 280 and 290, and the normal type or id 0 gives 0.
			Assert.Equal((decimal)esperado, nota.ValorReembolsavel);
		}
	}
}
