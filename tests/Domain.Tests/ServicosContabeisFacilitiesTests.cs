/*
 * Tests LancamentoContabilFacilities: merging several entries, as DTOs or as BOs, into one;
 * merging partidas into an existing list; scaling debits and credits to a target value; cloning
 * partidas; and summing one account's debits. The helpers Linha, Lancamento and Resumo build
 * partidas and entries and flatten them into tuples. Comparisons are therefore order-sensitive and
 * include Id and TimeStamp.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.service;
using Xunit;
using P = DataTransfer.DTO.LancamentoContabilDTO.Partida;

namespace Domain.Tests
{
	public class ServicosContabeisFacilitiesTests
	{
		private readonly LancamentoContabilFacilities servico = new LancamentoContabilFacilities();

		/// <summary>
		/// Id 0 gives a null TimeStamp and any other id a one-byte stamp, so the tests can see
		/// whether identity is reset.
		/// </summary>
		private static P Linha(int conta, decimal? debito, decimal? credito, int? cliente = null, int id = 0) =>
			new P { Id = id, TimeStamp = id == 0 ? null : new byte[] { 1 }, IdContaContabil = conta, IdClienteFornecedor = cliente, ValorDebito = debito, ValorCredito = credito };

		private static LancamentoContabilDTO Lancamento(int ano, int empresa, decimal valor, params P[] partidas)
		{
			var l = new LancamentoContabilDTO { IdAnoAgricola = ano, IdEmpresa = empresa, Valor = valor };
			l.AdicionaPartidas(partidas);
			return l;
		}

		private static object[] Resumo(IEnumerable<P> partidas) =>
			partidas.Select(p => (object)(p.IdContaContabil, p.IdClienteFornecedor, p.ValorDebito, p.ValorCredito, p.Id, p.TimeStamp)).ToArray();

		[Fact]
		public void ConsolidaLancamentosDTOSomaValoresEJuntaPartidasIguais()
		{
			// The source partida has Id 7 so its later check can prove consolidation leaves inputs
			// untouched.
			var origem = Linha(10, 100m, null, id: 7);
			var primeiro = Lancamento(3, 4, 100m, Linha(20, null, 100m, 9, 8), origem);
			var segundo = Lancamento(5, 6, 50m, Linha(20, null, 30m, 9), Linha(20, null, 20m, 1), Linha(10, 50m, null));

			var resultado = servico.ConsolidaLancamentos(new List<LancamentoContabilDTO> { primeiro, segundo });

			// Year and company come from the first entry (3, 4) and Valor is summed: 100 + 50 =
			// 150.
			Assert.Equal((3, 4, 150m), (resultado.IdAnoAgricola, resultado.IdEmpresa, resultado.Valor.Value));
			// Partidas merge by account, client and side: account 10 debits 100 + 50 = 150,
			// account 20 client 9 credits 100 + 30 = 130, and client 1 stays separate at 20. Every
			// result has Id 0 and a null stamp, and account 10 comes first although the first
			// entry lists account 20 first.
			Assert.Equal(new object[]
			{
				(10, (int?)null, (decimal?)150m, (decimal?)null, 0, (byte[])null),
				(20, (int?)9, (decimal?)null, (decimal?)130m, 0, (byte[])null),
				(20, (int?)1, (decimal?)null, (decimal?)20m, 0, (byte[])null)
			}, Resumo(resultado.Partidas));
			Assert.Equal((100m, 7), (origem.ValorDebito.Value, origem.Id));
			// An empty list yields null rather than an empty entry.
			Assert.Null(servico.ConsolidaLancamentos(new List<LancamentoContabilDTO>()));
		}

		[Fact]
		public void ConsolidaLancamentosBOSomaValoresEJuntaPartidasIguais()
		{
			// Company is year times 10, so the expected (3, 30) proves the ids come from the first
			// entry; every partida has Id 99 to show the reset to 0.
			LancamentoContabilBO Bo(int ano, decimal valor, params (int conta, decimal? d, decimal? c)[] linhas)
			{
				var bo = new LancamentoContabilBO { IdAnoAgricola = ano, IdEmpresa = ano * 10, Valor = valor };
				bo.AdicionaPartidas(linhas.Select(x => new LancamentoContabilBO.Partida { Id = 99, IdContaContabil = x.conta, ValorDebito = x.d, ValorCredito = x.c }));
				return bo;
			}
			var primeiro = Bo(3, 100m, (20, null, 100m), (10, 100m, null));
			var segundo = Bo(5, 40m, (10, 40m, null), (20, null, 40m));

			var resultado = servico.ConsolidaLancamentos(new List<LancamentoContabilBO> { primeiro, segundo });

			// Valor sums 100 + 40 = 140; the lines then show debits 100 + 40 and credits 100 + 40
			// merged per account.
			Assert.Equal((3, 30, 140m), (resultado.IdAnoAgricola, resultado.IdEmpresa, resultado.Valor.Value));
			Assert.Equal(new object[] { (10, (decimal?)140m, (decimal?)null, 0), (20, (decimal?)null, (decimal?)140m, 0) },
				resultado.Partidas.Select(p => (object)(p.IdContaContabil, p.ValorDebito, p.ValorCredito, p.Id)).ToArray());
			// The second entry's own partida still reads 40, so merging does not write into the
			// inputs.
			Assert.Equal(40m, segundo.Partidas[0].ValorDebito);
			Assert.Null(servico.ConsolidaLancamentos((List<LancamentoContabilBO>)null));
			Assert.Null(servico.ConsolidaLancamentos(new List<LancamentoContabilBO>()));
		}

		[Fact]
		public void ConsolidaPartidasSomaNaPartidaJaConsolidadaESeparaLados()
		{
			var existente = Linha(10, 5m, null);
			var consolidadas = new BindingList<P> { Linha(30, null, 1m), existente };

			// Account 10 debit 10 adds into the existing 5 for 15, and account 30 credit 2 adds
			// into 1 for 3. The account 10 credit of 4 is a different side, so it is appended.
			servico.ConsolidaPartidas(consolidadas, new[] { Linha(10, 10m, null), Linha(10, null, 4m), Linha(30, null, 2m) });

			// The existing instance is updated in place, not replaced, and ends at index 0
			// although it was inserted second.
			Assert.Same(existente, consolidadas[0]);
			Assert.Equal(new object[]
			{
				(10, (int?)null, (decimal?)15m, (decimal?)null, 0, (byte[])null),
				(30, (int?)null, (decimal?)null, (decimal?)3m, 0, (byte[])null),
				(10, (int?)null, (decimal?)null, (decimal?)4m, 0, (byte[])null)
			}, Resumo(consolidadas));
		}

		[Fact]
		public void RecalculaPartidasLevaDebitosECreditosAoValorDoLancamento()
		{
			var lancamento = Lancamento(1, 1, 10m, Linha(1, 1m, null), Linha(2, 1m, null), Linha(3, null, 1m), Linha(4, 1m, null), Linha(5, null, 2m));

			servico.RecalculaPartidas(lancamento);

			// Debits 1, 1, 1 are scaled to 10: 10/3 = 3.33 each, and the last takes 10 − 6.66 =
			// 3.34. Credits 1 and 2 give 3.33, and the last takes 10 − 3.33 = 6.67.
			Assert.Equal(new decimal?[] { 3.33m, 3.33m, 3.33m, 3.34m, 6.67m }, lancamento.Partidas.Select(p => p.ValorDebito ?? p.ValorCredito));
			// An entry with null Partidas must not throw.
			servico.RecalculaPartidas(new LancamentoContabilDTO { Partidas = null });
		}

		/// <summary>
		/// Case one gives 3.33 and the remainder 6.67. With all zeros the whole 10 falls to the
		/// last line. A zero reference leaves the values unchanged.
		/// </summary>
		[Theory]
		[InlineData(new[] { 1.0, 2.0 }, 10.0, new[] { 3.33, 6.67 })]
		[InlineData(new[] { 0.0, 0.0 }, 10.0, new[] { 0.0, 10.0 })]
		[InlineData(new[] { 1.0, 2.0 }, 0.0, new[] { 1.0, 2.0 })]
		public void RecalculaDebitosECreditosProporcionalmenteComSobraNaUltima(double[] valores, double referencia, double[] esperados)
		{
			var debitos = valores.Select(v => Linha(1, (decimal)v, null)).ToList();
			var creditos = valores.Select(v => Linha(1, null, (decimal)v)).ToList();

			servico.RecalculaDebitos(debitos, (decimal)referencia);
			servico.RecalculaCreditos(creditos, (decimal)referencia);

			var esperado = esperados.Select(v => (decimal?)(decimal)v);
			Assert.Equal(esperado, debitos.Select(p => p.ValorDebito));
			Assert.Equal(esperado, creditos.Select(p => p.ValorCredito));
		}

		[Fact]
		public void ClonaPartidasCopiaTodosOsCamposMantendoIdETimeStamp()
		{
			// Every field is set to a non-default value so the tuple comparison catches any field
			// the clone skips. Unlike consolidation, cloning keeps Id and TimeStamp.
			var original = new P
			{
				Id = 5, TimeStamp = new byte[] { 9 }, IdContaContabil = 1, CodigoReduzidoDaContaContabil = 2, NomeDaContaContabil = "Caixa",
				IdCentroDeCustos = 3, IdUnidadeDeNegocios = 4, NomeDaUnidadeOuCentro = "Fazenda", IdClienteFornecedor = 6, ExigeCentroDeCustos = true,
				ExigeUnidadeDeNegocios = true, Quantidade = 7m, ValorDebito = 8m, TipoDeVinculo = "Item NF Fornecedor", IdVinculo = 11
			};

			var copia = Assert.Single(servico.ClonaPartidas(new List<P> { original }));

			Assert.NotSame(original, copia);
			Assert.Equal(
				(original.Id, original.TimeStamp, original.IdContaContabil, original.CodigoReduzidoDaContaContabil, original.NomeDaContaContabil, original.IdCentroDeCustos,
				 original.IdUnidadeDeNegocios, original.NomeDaUnidadeOuCentro, original.IdClienteFornecedor, original.ExigeCentroDeCustos, original.ExigeUnidadeDeNegocios,
				 original.Quantidade, original.ValorDebito, original.ValorCredito, original.TipoDeVinculo, original.IdVinculo),
				(copia.Id, copia.TimeStamp, copia.IdContaContabil, copia.CodigoReduzidoDaContaContabil, copia.NomeDaContaContabil, copia.IdCentroDeCustos,
				 copia.IdUnidadeDeNegocios, copia.NomeDaUnidadeOuCentro, copia.IdClienteFornecedor, copia.ExigeCentroDeCustos, copia.ExigeUnidadeDeNegocios,
				 copia.Quantidade, copia.ValorDebito, copia.ValorCredito, copia.TipoDeVinculo, copia.IdVinculo));
		}

		[Fact]
		public void ValorDespesasAReembolsarSomaSoOsDebitosDaConta()
		{
			var conta = new ContaContabilBO { Id = 7 };
			var partidas = new BindingList<P> { Linha(7, 10m, null), Linha(7, null, 4m), Linha(8, 20m, null), Linha(7, 2.5m, null) };

			// Only debits on account 7 count: 10 + 2.5 = 12.5, while the credit of 4 and account 8
			// are ignored.
			Assert.Equal(12.5m, servico.ValorDespesasAReembolsar(conta, partidas));
			// A null account or a null list yields 0 instead of throwing.
			Assert.Equal(0m, servico.ValorDespesasAReembolsar(null, partidas));
			Assert.Equal(0m, servico.ValorDespesasAReembolsar(conta, null));
		}
	}
}
