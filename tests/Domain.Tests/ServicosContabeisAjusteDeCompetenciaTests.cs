/*
 * Tests AjusteDeCompetenciaFactory and AjusteDeCompetenciaDeNFFactory. It covers a blank
 * adjustment dated today, adjustments built from a monthly result filter, and one adjustment per
 * partida of an NF adjustment. It also covers NF adjustments built from a revenue entry plus
 * either a tax entry or a list of tax rates. The Receita helper supplies one shared revenue entry
 * whose origin can be overridden to reach the rejection path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.entity;
using Domain.factory;
using Domain.Servicos;
using Xunit;
using P = DataTransfer.DTO.LancamentoContabilDTO.Partida;

namespace Domain.Tests
{
	public class ServicosContabeisAjusteDeCompetenciaTests
	{
		[Fact]
		public void CriaAjusteEmBrancoNaDataDeHoje()
		{
			var ajuste = new AjusteDeCompetenciaFactory().Cria();

			Assert.Equal((DateTime.Today, DateTime.Today), (ajuste.DataDeReferenciaOriginal, ajuste.DataDeReferenciaAjustada));
		}

		/// <summary>
		/// With exactly one company and one unit the ids are copied; with two companies and no unit
		/// both expected ids are 0.
		/// </summary>
		[Theory]
		[InlineData(new[] { 8 }, new[] { 3 }, 8, 3)]
		[InlineData(new[] { 8, 9 }, new int[0], 0, 0)]
		public void CriaAjusteDoFiltroNoPrimeiroDiaDoMesFinal(int[] empresas, int[] unidades, int idEmpresa, int idUnidade)
		{
			// MesFinal is year times 100 plus month, so 202403 yields 1 March 2024 for both
			// reference dates.
			var filtro = new FiltroDoDemonstrativoDeResultadoMensalDTO { MesFinal = 202403, IdsEmpresas = empresas.ToList(), IdsUnidadesDeNegocio = unidades.ToList() };

			// The account name carries surrounding spaces so the assertion shows it is trimmed to
			// "3.1.01 - Receitas".
			var ajuste = new AjusteDeCompetenciaFactory().Cria(filtro, 12, " 3.1.01 - Receitas ", "Fazenda Boa Vista", "Soja");

			var inicioDoMes = new DateTime(2024, 3, 1);
			Assert.Equal((inicioDoMes, inicioDoMes, 12, "3.1.01 - Receitas", idEmpresa, "Fazenda Boa Vista", (int?)idUnidade, "Soja"),
				(ajuste.DataDeReferenciaOriginal, ajuste.DataDeReferenciaAjustada, ajuste.IdContaContabil, ajuste.NomeDaContaContabil,
				 ajuste.IdEmpresa, ajuste.NomeDaEmpresa, ajuste.IdUnidadeDeNegocio, ajuste.NomeDaUnidadeDeNegocio));
		}

		[Fact]
		public void CriaUmAjustePorPartidaDoAjusteDeNF()
		{
			var ajusteDeNF = new AjusteDeCompetenciaDeNFDTO
			{
				DataDeReferenciaOriginal = new DateTime(2024, 3, 1), DataDeReferenciaAjustada = new DateTime(2024, 4, 1), IdEmpresa = 2, NomeDaEmpresa = "Fazenda",
				IdLancamento = 30, NumeroDocumento = "NF 55", Observacoes = "Serviço de colheita", LancamentoAjustado = new LancamentoContabilDTO()
			};
			ajusteDeNF.LancamentoAjustado.AdicionaPartidas(new[]
			{
				new P { IdContaContabil = 10, NomeDaContaContabil = "Receita", IdUnidadeDeNegocios = 3, NomeDaUnidadeOuCentro = "Soja", ValorCredito = 1000m },
				new P { IdContaContabil = 11, NomeDaContaContabil = "ISS", IdUnidadeDeNegocios = 3, NomeDaUnidadeOuCentro = "Soja", ValorDebito = 50m }
			});

			// Each partida becomes its own adjustment, and Valor takes whichever side is set: the
			// 1000 credit and the 50 debit both come out positive.
			var ajustes = new AjusteDeCompetenciaFactory().Cria(ajusteDeNF);

			Assert.Equal(new object[]
			{
				(10, "Receita", (int?)3, "Soja", 1000m),
				(11, "ISS", (int?)3, "Soja", 50m)
			}, ajustes.Select(a => (object)(a.IdContaContabil, a.NomeDaContaContabil, a.IdUnidadeDeNegocio, a.NomeDaUnidadeDeNegocio, a.Valor)).ToArray());
			// Header fields of the NF adjustment are repeated on every generated adjustment.
			Assert.All(ajustes, a => Assert.Equal((new DateTime(2024, 3, 1), new DateTime(2024, 4, 1), 2, "Fazenda", 30, "NF 55", "Serviço de colheita"),
				(a.DataDeReferenciaOriginal, a.DataDeReferenciaAjustada, a.IdEmpresa, a.NomeDaEmpresa, a.IdLancamento, a.NumeroDocumento, a.Observacoes)));
		}

		/// <summary>
		/// Dated 20 March at 15:00 so the tests can show the NF adjustment moves both dates to 1
		/// March. The default origin is the only one the NF factory accepts.
		/// </summary>
		private static LancamentoContabilDTO Receita(string origem = "NotaFiscalDeServicosReceita")
		{
			var receita = new LancamentoContabilDTO
			{
				Id = 30, Origem = origem, DataReferencia = new DateTime(2024, 3, 20, 15, 0, 0), IdEmpresa = 2, NomeDaEmpresa = "Fazenda",
				NumeroDocumento = "NF 55", Historico = "Serviço de colheita"
			};
			receita.AdicionaPartidas(new[]
			{
				new P { IdContaContabil = 1, IdClienteFornecedor = 7, ValorDebito = 1000m },
				new P { IdContaContabil = 10, IdClienteFornecedor = 0, IdUnidadeDeNegocios = 3, NomeDaUnidadeOuCentro = "Soja", ValorCredito = 900m },
				new P { IdContaContabil = 12, ValorCredito = 100m }
			});
			return receita;
		}

		[Fact]
		public void CriaAjusteDeNFComAsPartidasDoLancamentoDeImpostos()
		{
			var impostos = new LancamentoContabilDTO();
			impostos.AdicionaPartidas(new[] { new P { IdContaContabil = 20, IdUnidadeDeNegocios = 3, ValorDebito = 50m }, new P { IdContaContabil = 21, ValorCredito = 50m } });

			// The tax entry is passed and the rate list is null. The expected accounts 10, 12, 20
			// show that the debit partida of account 1 and the credit partida of account 21 are
			// not carried over.
			var ajuste = new AjusteDeCompetenciaDeNFFactory().Cria(Receita(), impostos, null);

			// Historico of the revenue entry ends up in Observacoes.
			Assert.Equal((new DateTime(2024, 3, 1), new DateTime(2024, 3, 1), 2, "Fazenda", 30, "NF 55", "Serviço de colheita"),
				(ajuste.DataDeReferenciaOriginal, ajuste.DataDeReferenciaAjustada, ajuste.IdEmpresa, ajuste.NomeDaEmpresa, ajuste.IdLancamento, ajuste.NumeroDocumento, ajuste.Observacoes));
			Assert.Equal(new[] { 10, 12, 20 }, ajuste.LancamentoAjustado.Partidas.Select(p => p.IdContaContabil));
		}

		[Fact]
		public void CriaAjusteDeNFCalculandoImpostosPelasAliquotas()
		{
			// Rates apply to the 1000 debit, not to the 900 credit: 5% gives 50 and 0.65% gives
			// 6.50. The zero rate and the entry with CodigoReduzido 0 produce no partida.
			var impostos = new List<Imposto>
			{
				new Imposto { Aliquota = 5m, IdContaContabilDebito = 40, CodigoReduzidoContaContabilDebito = 401, NomeContaContabilDebito = "ISS" },
				new Imposto { Aliquota = 0.65m, IdContaContabilDebito = 41, CodigoReduzidoContaContabilDebito = 402, NomeContaContabilDebito = "PIS" },
				new Imposto { Aliquota = 0m, IdContaContabilDebito = 42, CodigoReduzidoContaContabilDebito = 403 },
				new Imposto { Aliquota = 3m, CodigoReduzidoContaContabilDebito = 0 }
			};

			var ajuste = new AjusteDeCompetenciaDeNFFactory().Cria(Receita(), null, impostos);

			// Tax partidas are debits named "code - name" and inherit unit 3 "Soja" from revenue
			// partida 10. Kept revenue partidas stay with code 0 and a null name.
			Assert.Equal(new object[]
			{
				(10, 0, (string)null, (int?)3, "Soja", (decimal?)null, (decimal?)900m),
				(12, 0, (string)null, (int?)null, (string)null, (decimal?)null, (decimal?)100m),
				(40, 401, "401 - ISS", (int?)3, "Soja", (decimal?)50m, (decimal?)null),
				(41, 402, "402 - PIS", (int?)3, "Soja", (decimal?)6.50m, (decimal?)null)
			}, ajuste.LancamentoAjustado.Partidas.Select(p => (object)(p.IdContaContabil, p.CodigoReduzidoDaContaContabil, p.NomeDaContaContabil,
				p.IdUnidadeDeNegocios, p.NomeDaUnidadeOuCentro, p.ValorDebito, p.ValorCredito)).ToArray());
			// Only the appended tax partidas must require a business unit and no cost centre.
			Assert.True(ajuste.LancamentoAjustado.Partidas.Skip(2).All(p => p.ExigeUnidadeDeNegocios && !p.ExigeCentroDeCustos));
		}

		[Fact]
		public void CriaAjusteDeNFRecusaLancamentoQueNaoVemDeNotaDeServico()
		{
			// Any origin other than the default throws a plain Exception, even with an empty rate
			// list.
			var erro = Assert.Throws<Exception>(() => new AjusteDeCompetenciaDeNFFactory().Cria(Receita("ProvisaoDeJuros"), null, new List<Imposto>()));

			Assert.Equal("Operação disponível apenas para lançamentos de receitas originados em notas fiscais de serviços!", erro.Message);
		}
	}
}
