/*
 * Exercises every ContaAPagarFactory.Cria overload that builds payables. The overloads cover: tax
 * retentions on supplier and purchase notes, blank forecasts, installments split from a template
 * (local or foreign currency), plain copies, and installments of service payment authorizations.
 * Retention payables are expected to fall due on a configured day of the month after the note's
 * due date, moved back off weekends. Helper methods build fresh notes, parameters and templates
 * for each test, so no test sees another's changes.
 */
using System;
using DataTransfer.DTO;
using Domain.bo;
using Domain.Compras;
using Domain.entity;
using Domain.factory;
using Domain.Financeiro;
using Xunit;

namespace Domain.Tests
{
	public class ContasAReceberEAPagarContaAPagarFactoryTests
	{
		/// <summary>
		/// All defaults are nonzero, so a test can zero exactly one field to trigger that field's
		/// validation.
		/// </summary>
		private static ParametrosDasRetencoesDeImpostosDTO.Parametro Parametro(int idConta = 41, int dia = 20, int idFornecedor = 77) =>
			new ParametrosDasRetencoesDeImpostosDTO.Parametro { IdConta = idConta, DiaDeVencimento = dia, IdFornecedor = idFornecedor };

		private static NotaFiscalDeFornecedorBO Nota(DateTime emissao, DateTime? vencimento) => new NotaFiscalDeFornecedorBO
		{
			Id = 500, NumeroNotaFiscal = 12345, DataDeEmissao = emissao, DataDeVencimento = vencimento, IdEmpresa = 2,
			IdUnidadeDeNegocio = 8, NomeDoFornecedor = "TRANSPORTES BOM FRETE", CnpjCpfDoFornecedor = "12345678000195"
		};

		/// <summary>
		/// IRRF retention of 150; the payable's value and principal must both equal it.
		/// </summary>
		private static NotaFiscalDeFornecedorBO.Retencao Irrf() => new NotaFiscalDeFornecedorBO.Retencao { NomeDoImposto = "IRRF", Valor = 150m };

		[Fact]
		public void CriaContaAPagarDaRetencaoDaNotaDeFornecedor()
		{
			// The trailing arguments are the origin text, the agricultural year id and the
			// charging form, all expected back unchanged.
			var cp = new ContaAPagarFactory().Cria(Nota(new DateTime(2024, 5, 2), new DateTime(2024, 5, 30)), Irrf(), Parametro(), "Retencao", 2024, "Boleto");

			// Day 20 of the month after the note's 30 May due date is 20 June 2024, a Thursday, so
			// no shift is applied.
			Assert.Equal(new DateTime(2024, 6, 20), cp.DataVencimento);
			Assert.Equal(new DateTime(2024, 6, 20), cp.DataFluxoDeCaixa);
			Assert.Equal(new DateTime(2024, 5, 2), cp.DataEmissao);
			// The note is built with a 14-digit supplier document, and the expected text shows it
			// formatted as 12.345.678/0001-95 after the tax and supplier names.
			Assert.Equal("IRRF RETIDO NA FONTE TRANSPORTES BOM FRETE - CNPJ 12.345.678/0001-95", cp.Observacoes);
			// Note number 12345 is shown with a dot thousands separator, and the single
			// installment is labelled "1/1".
			Assert.Equal(("NF 12.345", "1/1", "Titulo", "Retencao", 500, "Boleto"), (cp.NumeroDocumento, cp.NumeroParcela, cp.Tipo, cp.Origem, cp.IdOrigem, cp.FormaDeCobranca));
			Assert.Equal((2, 77, 1, 8, 2024), (cp.IdEmpresa, cp.IdFornecedor, cp.IdMoeda, cp.IdUnidadeDeNegocio, cp.IdAnoAgricola));
			Assert.Equal((150m, 150m, 0m, 0m), (cp.Valor, cp.ValorPrincipal, cp.ValorDosJurosProvisionados, cp.ValorDaVariacaoCambial));
		}

		/// <summary>
		/// 20 Apr 2024 is a Saturday, so it moves back to Friday 19. 10 Jan 2025 is a Friday and
		/// crosses the year. 7 Jan 2024 is a Sunday, so it moves back to Friday 5. Day 31 in
		/// February 2024 clamps to the 29th, a Thursday. With no note due date, the emission date
		/// of 5 Feb gives 20 Mar.
		/// </summary>
		[Theory]
		[InlineData("2024-03-10", 20, "2024-04-19")]
		[InlineData("2024-12-15", 10, "2025-01-10")]
		[InlineData("2023-12-28", 7, "2024-01-05")]
		[InlineData("2024-01-15", 31, "2024-02-29")]
		[InlineData(null, 20, "2024-03-20")]
		public void CriaContaAPagarDaRetencaoVenceNoDiaUtilDoMesSeguinte(string vencimento, int dia, string esperado)
		{
			// Emission is fixed at 5 Feb 2024 and only drives the result when the due date is
			// null.
			var nota = Nota(new DateTime(2024, 2, 5), vencimento == null ? null : DateTime.Parse(vencimento));

			var cp = new ContaAPagarFactory().Cria(nota, Irrf(), Parametro(dia: dia), "Retencao", 2024, null);

			Assert.Equal(DateTime.Parse(esperado), cp.DataVencimento);
		}

		/// <summary>
		/// Each row zeros one parameter field, and each zero yields its own message naming the tax.
		/// </summary>
		[Theory]
		[InlineData(0, 20, 77, "Conta contábil para provisionamento do tributo IRRF não informada!")]
		[InlineData(41, 0, 77, "Dia de vencimento do tributo IRRF não informado!")]
		[InlineData(41, 20, 0, "Fornecedor para provisionamento do tributo IRRF não informado!")]
		public void CriaContaAPagarDaRetencaoRecusaParametroIncompleto(int idConta, int dia, int idFornecedor, string mensagem)
		{
			// Assert.Throws requires exactly System.Exception, not a subclass.
			var erro = Assert.Throws<Exception>(() => new ContaAPagarFactory().Cria(Nota(new DateTime(2024, 5, 2), null), Irrf(), Parametro(idConta, dia, idFornecedor), "Retencao", 2024, null));

			Assert.Equal(mensagem, erro.Message);
		}

		[Fact]
		public void CriaContaAPagarDaRetencaoDaNotaDeCompra()
		{
			var nota = new NotaFiscalDeCompraBO
			{
				Id = 600, NumeroNotaFiscal = 987, DataDeEmissao = new DateTime(2024, 8, 1), DataDeVencimento = new DateTime(2024, 8, 25),
				IdEmpresa = 3, Fornecedor = new ClienteFornecedorBO { Nome = "JOAO DA SILVA", Cnpj = "12345678901" }
			};

			// Purchase-note overload with an INSS retention of 88 and a day-15 parameter.
			var cp = new ContaAPagarFactory().Cria(nota, new NotaFiscalDeCompraBO.Retencao { NomeDoImposto = "INSS", Valor = 88m }, Parametro(dia: 15), "RetencaoCompra", 2025, null);

			// The 11-digit document comes out as 123.456.789-01 behind the same text prefix.
			Assert.Equal("INSS RETIDO NA FONTE JOAO DA SILVA - CNPJ 123.456.789-01", cp.Observacoes);
			// 25 Aug leads to 15 Sep 2024, a Sunday, moved back to Friday 13.
			Assert.Equal(new DateTime(2024, 9, 13), cp.DataVencimento);
			// A number below 1000 gets no separator.
			Assert.Equal(("NF 987", "RetencaoCompra", 600, 3, 77, 88m, 88m), (cp.NumeroDocumento, cp.Origem, cp.IdOrigem, cp.IdEmpresa, cp.IdFornecedor, cp.Valor, cp.ValorPrincipal));
		}

		[Fact]
		public void CriaPrevisaoDeContaAPagarEmBranco()
		{
			// Blank forecast from a currency and a year; the second call shows both may be null.
			var cp = new ContaAPagarFactory().Cria(new MoedaDTO { Nome = "Real", Simbolo = "R$" }, new AnoAgricolaDTO { Id = 9, AnoFormatado = "2024/2025" });
			var semDados = new ContaAPagarFactory().Cria(null, null);

			// IdMoeda is expected to be 1 even though the given currency sets no Id.
			// Contabilizacao and FormaDeCobranca get fixed defaults.
			Assert.Equal(("Previsao", 1, "Real", "R$", 9, "2024/2025", "Nenhuma", "Não especificado"),
				(cp.Tipo, cp.IdMoeda, cp.NomeDaMoeda, cp.SimboloDaMoeda, cp.IdAnoAgricola, cp.NomeDoAnoAgricola, cp.Contabilizacao, cp.FormaDeCobranca));
			// Emission, due and cash-flow dates all default to today.
			Assert.Equal((DateTime.Today, DateTime.Today, DateTime.Today), (cp.DataEmissao.Value, cp.DataVencimento, cp.DataFluxoDeCaixa));
			Assert.NotNull(cp.LancamentoContabil);
			// Null inputs don't throw: the currency texts fall back to empty, the year id to 0 and
			// the year name stays null.
			Assert.Equal(("", "", 0, null), (semDados.NomeDaMoeda, semDados.SimboloDaMoeda, semDados.IdAnoAgricola, semDados.NomeDoAnoAgricola));
		}

		/// <summary>
		/// Template with value 3075 = principal 3000 + 75. Its company, supplier, document, tag,
		/// charging form and interest accounts are expected on every installment.
		/// </summary>
		private static ContaAPagar Modelo() => new ContaAPagar
		{
			Id = 70, Tipo = "Titulo", IdMoeda = 1, IdEmpresa = 2, IdFornecedor = 77, NomeDoFornecedor = "AGROQUIMICA", NomeFantasiaDoFornecedor = "AQ",
			RazaoSocialENomeFantasiaDoFornecedor = "AGROQUIMICA LTDA - AQ", NumeroDocumento = "DUP 10", DataEmissao = new DateTime(2024, 1, 5),
			DataVencimento = new DateTime(2024, 2, 5), IdAnoAgricola = 2024, Origem = "", IdOrigem = 4, Tag1 = "T1", Observacoes = "OBS",
			Valor = 3075m, ValorPrincipal = 3000m, ValorDaVariacaoCambial = 0m, FormaDeCobranca = "Boleto", IdContaDeDebitoDaProvisaoDeJuros = 51,
			IdContaDeCreditoDaProvisaoDeJuros = 52, Contabilizacao = "Provisao"
		};

		/// <summary>
		/// Installment 2 with principal 1000 plus interest 25, for a value of 1025.
		/// </summary>
		private static ParcelaDTO Parcela() =>
			new ParcelaDTO { NumeroParcela = 2, DataVencimento = new DateTime(2024, 3, 5), ValorPrincipal = 1000m, ValorDosJurosProvisionados = 25m, Valor = 1025m };

		[Fact]
		public void CriaParcelaDeContaAPagarEmMoedaLocal()
		{
			// The 3 is the installment count, giving the label "2/3".
			var cp = new ContaAPagarFactory().Cria(Modelo(), Parcela(), 3);

			Assert.Equal(("2/3", new DateTime(2024, 3, 5), new DateTime(2024, 3, 5)), (cp.NumeroParcela, cp.DataVencimento, cp.DataFluxoDeCaixa));
			// Amounts come from the installment, not the template, and the exchange variation
			// stays 0 in local currency.
			Assert.Equal((1000m, 25m, 1025m, 0m), (cp.ValorPrincipal, cp.ValorDosJurosProvisionados, cp.Valor, cp.ValorDaVariacaoCambial));
			// Each installment is a new record (Id 0). Origem comes out null while IdOrigem 4 is
			// kept.
			Assert.Equal((0, 2, 77, "DUP 10", null, 4, "T1", "Boleto"), (cp.Id, cp.IdEmpresa, cp.IdFornecedor, cp.NumeroDocumento, cp.Origem, cp.IdOrigem, cp.Tag1, cp.FormaDeCobranca));
			Assert.Equal(("AGROQUIMICA LTDA - AQ", 51, 52, "Provisao"), (cp.RazaoSocialENomeFantasiaDoFornecedor, cp.IdContaDeDebitoDaProvisaoDeJuros, cp.IdContaDeCreditoDaProvisaoDeJuros, cp.Contabilizacao));
			Assert.Null(cp.DocumentoEmMoedaEstrangeira);
		}

		[Fact]
		public void CriaParcelaDeContaAPagarEmMoedaEstrangeira()
		{
			var modelo = Modelo();
			// Foreign-currency template: principal 3000 at an initial rate of 5.00 and a final
			// rate of 5.20.
			modelo.DocumentoEmMoedaEstrangeira = new DocumentoEmMoedaEstrangeira { Id = 15, TimeStamp = new byte[] { 1 }, ValorPrincipal = 3000m, CambioInicial = 5.00m, CambioFinal = 5.20m };

			var cp = new ContaAPagarFactory().Cria(modelo, Parcela(), 3);

			// Amounts convert at the initial rate: 1000 × 5.00 = 5000 and 25 × 5.00 = 125. The
			// variation is 1025 × (5.20 − 5.00) = 205, so the value is 5000 + 125 + 205 = 5330.
			// The foreign total stays 1025.
			Assert.Equal((5000m, 125m, 5330m, 205m, 1025m), (cp.ValorPrincipal, cp.ValorDosJurosProvisionados, cp.Valor, cp.ValorDaVariacaoCambial, cp.ValorTotalEmMoedaEstrangeira.Value));
			// The installment gets its own new document (Id 0, no timestamp) holding only this
			// installment's foreign principal and interest.
			Assert.Equal((0, null, 1000m, 25m), (cp.DocumentoEmMoedaEstrangeira.Id, cp.DocumentoEmMoedaEstrangeira.TimeStamp, cp.DocumentoEmMoedaEstrangeira.ValorPrincipal, cp.DocumentoEmMoedaEstrangeira.ValorDosJuros));
			// The template's document must be left unchanged after the split.
			Assert.Equal((15, 3000m, 0m), (modelo.DocumentoEmMoedaEstrangeira.Id, modelo.DocumentoEmMoedaEstrangeira.ValorPrincipal, modelo.DocumentoEmMoedaEstrangeira.ValorDosJuros));
		}

		[Fact]
		public void CriaCopiaDeContaAPagar()
		{
			// The single-argument overload copies the template.
			var cp = new ContaAPagarFactory().Cria(Modelo());

			Assert.Equal(("Titulo", 2, 77, 3000m, 3075m, "DUP 10", "OBS", "T1"), (cp.Tipo, cp.IdEmpresa, cp.IdFornecedor, cp.ValorPrincipal, cp.Valor, cp.NumeroDocumento, cp.Observacoes, cp.Tag1));
			Assert.Equal((new DateTime(2024, 2, 5), new DateTime(2024, 2, 5)), (cp.DataVencimento, cp.DataFluxoDeCaixa));
			// The copy is a new record with no origin link, and its cash-flow date follows its due
			// date.
			Assert.Equal((0, null, null), (cp.Id, cp.Origem, cp.IdOrigem));
		}

		/// <summary>
		/// Each freight type maps to its own origin, agricultural mechanization maps to Servicos,
		/// and any other type gives a null origin. The document gets " - Aut.Pgto 9" appended, is
		/// replaced by "Aut.Pgto 9" alone when null or empty, and stands alone for Servicos.
		/// </summary>
		[Theory]
		[InlineData("Frete de Grãos", "FreteDeGraos", "CTE 5544", "CTE 5544 - Aut.Pgto 9")]
		[InlineData("Frete de Compra", "FreteDeCompra", null, "Aut.Pgto 9")]
		[InlineData("Frete de Venda", "FreteDeVenda", "", "Aut.Pgto 9")]
		[InlineData("Mecanização Agrícola", "Servicos", "CONTRATO DE PRESTACAO DE SERVICOS DE COLHEITA 2024", "CONTRATO DE PRESTACAO DE SERVICOS DE COLHEITA 2024")]
		[InlineData("Consultoria", null, "OS-1", "OS-1 - Aut.Pgto 9")]
		public void CriaContaAPagarDaParcelaDaAutorizacaoDePagamento(string tipoDeServico, string origem, string documento, string numeroDocumento)
		{
			var autorizacao = new AutorizacaoDePagamentoDeServicosDTO
			{
				Id = 9, Data = new DateTime(2024, 6, 1), IdEmpresa = 2, IdUnidadeDeNegocio = 8, IdFornecedor = 31, NomeDoFornecedor = "TRANSPORTADORA",
				TipoDeServico = tipoDeServico, NumeroDocumento = documento, NumeroDeParcelas = 4, Observacoes = "OBS", FormaDeCobranca = "PIX"
			};

			// 2024 is the agricultural year and 2 the installment number, shown as "2/4" using the
			// authorization's 4 installments.
			var cp = new ContaAPagarFactory().Cria(autorizacao, new AutorizacaoDePagamentoDeServicosDTO.Parcela { DataVencimento = new DateTime(2024, 7, 1), Valor = 2500m }, 2024, 2);

			Assert.Equal((origem, numeroDocumento, "2/4", 9), (cp.Origem, cp.NumeroDocumento, cp.NumeroParcela, cp.IdOrigem));
			Assert.Equal(("Titulo", 1, 2, 31, 8, 2024, 2500m, 2500m), (cp.Tipo, cp.IdMoeda, cp.IdEmpresa, cp.IdFornecedor, cp.IdUnidadeDeNegocio, cp.IdAnoAgricola, cp.Valor, cp.ValorPrincipal));
			// Emission is the authorization date, while the due and cash-flow dates come from the
			// installment.
			Assert.Equal((new DateTime(2024, 6, 1), new DateTime(2024, 7, 1), new DateTime(2024, 7, 1)), (cp.DataEmissao.Value, cp.DataVencimento, cp.DataFluxoDeCaixa));
			Assert.Equal(("TRANSPORTADORA", "OBS", "PIX"), (cp.NomeDoFornecedor, cp.Observacoes, cp.FormaDeCobranca));
		}
	}
}
