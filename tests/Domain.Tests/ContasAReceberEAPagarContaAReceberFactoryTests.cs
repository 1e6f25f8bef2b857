/*
 * Exercises the four Cria overloads of ContaAReceberFactory: from an invoice installment plus its
 * invoice, as a blank forecast from a currency and a crop year, as an installment split from a
 * template receivable, and as a plain copy. Each test builds its inputs in memory and compares
 * tuples of the produced fields, so one assertion covers several fields at once.
 */
using System;
using DataTransfer.DTO;
using Domain.entity;
using Domain.factory;
using Xunit;

namespace Domain.Tests
{
	public class ContasAReceberEAPagarContaAReceberFactoryTests
	{
		[Fact]
		public void CriaContaAReceberDaDuplicataDaFatura()
		{
			var fatura = new FaturaDTO { Id = 40, DataDeEmissao = new DateTime(2024, 4, 1), IdAnoAgricola = 2024, IdCliente = 5, IdEmpresa = 2 };
			var duplicata = new FaturaDTO.Duplicata { DataVencimento = new DateTime(2024, 5, 1), NumeroParcela = "1/2", Valor = 750m, IdUnidadeDeNegocio = 8, NFEntrada = "321" };

			// The document number is built from the invoice Id (40 gives "Fatura 40"), the
			// cash-flow date follows the due date, and the currency Id comes out as 1.
			var cr = new ContaAReceberFactory().Cria(duplicata, fatura);

			Assert.Equal(("Fatura 40", "1/2", "Titulo", 750m, "321"), (cr.NumeroDocumento, cr.NumeroParcela, cr.Tipo, cr.ValorPrincipal, cr.NfEntrada));
			Assert.Equal((40, 5, 2, 8, 2024, 1), (cr.IdFatura.Value, cr.IdCliente, cr.IdEmpresa, cr.IdUnidadeDeNegocio.Value, cr.IdAnoAgricola, cr.IdMoeda));
			Assert.Equal((new DateTime(2024, 4, 1), new DateTime(2024, 5, 1), new DateTime(2024, 5, 1)), (cr.DataEmissao.Value, cr.DataVencimento, cr.DataFluxoDeCaixa));
		}

		[Fact]
		public void CriaPrevisaoDeContaAReceberEmBranco()
		{
			var cr = new ContaAReceberFactory().Cria(new MoedaDTO { Nome = "Real", Simbolo = "R$" }, new AnoAgricolaDTO { Id = 9, AnoFormatado = "2024/2025" });
			// The cast selects the MoedaDTO overload for a null argument. With both inputs null,
			// the names fall back to empty strings, the crop-year Id to 0 and its name to null.
			var semDados = new ContaAReceberFactory().Cria((MoedaDTO)null, null);

			Assert.Equal(("Previsao", 1, "Real", "R$", 9, "2024/2025"), (cr.Tipo, cr.IdMoeda, cr.NomeDaMoeda, cr.SimboloDaMoeda, cr.IdAnoAgricola, cr.NomeDoAnoAgricola));
			Assert.Equal((DateTime.Today, DateTime.Today, DateTime.Today), (cr.DataEmissao.Value, cr.DataVencimento, cr.DataFluxoDeCaixa));
			Assert.NotNull(cr.LancamentoContabil);
			Assert.Equal(("", "", 0, null), (semDados.NomeDaMoeda, semDados.SimboloDaMoeda, semDados.IdAnoAgricola, semDados.NomeDoAnoAgricola));
		}

		private static ContaAReceber Modelo() => new ContaAReceber
		{
			Id = 60, TimeStamp = new byte[] { 1 }, Tipo = "Titulo", IdMoeda = 1, IdEmpresa = 2, IdCliente = 5, IdFatura = 40, NumeroDocumento = "CT 12",
			DataEmissao = new DateTime(2024, 1, 5), DataVencimento = new DateTime(2024, 2, 5), IdAnoAgricola = 2024, Origem = "Contrato", IdOrigem = 3,
			NomeDoCliente = "AGRO SUL", ValorPrincipal = 3000m, ValorDaVariacaoCambial = 12m, Observacoes = "OBS"
		};

		[Fact]
		public void CriaParcelaDeContaAReceber()
		{
			var modelo = Modelo();
			var parcela = new ParcelaDTO { NumeroParcela = 1, DataVencimento = new DateTime(2024, 3, 5), ValorPrincipal = 1000m, Valor = 1000m };

			// Installment 1 of a count of 3 yields "1/3". Id 0 and a null TimeStamp mark a new
			// record, while the document, origin and customer data come from the template.
			var cr = new ContaAReceberFactory().Cria(modelo, parcela, 3);

			Assert.Equal(("1/3", new DateTime(2024, 3, 5), new DateTime(2024, 3, 5), 1000m), (cr.NumeroParcela, cr.DataVencimento, cr.DataFluxoDeCaixa, cr.ValorPrincipal));
			Assert.Equal((0, null, 40, 5, "CT 12", "Contrato", 3, "AGRO SUL"), (cr.Id, cr.TimeStamp, cr.IdFatura, cr.IdCliente, cr.NumeroDocumento, cr.Origem, cr.IdOrigem, cr.NomeDoCliente));
			Assert.Null(cr.DocumentoEmMoedaEstrangeira);

			modelo.DocumentoEmMoedaEstrangeira = new DocumentoEmMoedaEstrangeira { Id = 15, ValorPrincipal = 3000m, CambioInicial = 5.00m, CambioFinal = 5.20m };
			parcela.ValorPrincipal = 400m;
			parcela.Valor = 400m;
			// With a foreign-currency document, an installment of 400 is converted at the initial
			// rate: 400 × 5.00 = 2000 principal. The exchange variation is 400 × (5.20 − 5.00) =
			// 80, which replaces the template's 12.
			var emDolar = new ContaAReceberFactory().Cria(modelo, parcela, 3);

			Assert.Equal((2000m, 80m, 400m), (emDolar.ValorPrincipal, emDolar.ValorDaVariacaoCambial, emDolar.ValorTotalEmMoedaEstrangeira.Value));
			// The installment gets its own foreign document, with Id 0 and principal 400, while
			// the template's document keeps 3000.
			Assert.Equal((0, 400m, 3000m), (emDolar.DocumentoEmMoedaEstrangeira.Id, emDolar.DocumentoEmMoedaEstrangeira.ValorPrincipal, modelo.DocumentoEmMoedaEstrangeira.ValorPrincipal));
		}

		[Fact]
		public void CriaCopiaDeContaAReceber()
		{
			// The copy keeps the type, company, customer, amounts, notes and crop year. It clears
			// the Id, document number, invoice link and origin, and its cash-flow date is the due
			// date.
			var cr = new ContaAReceberFactory().Cria(Modelo());

			Assert.Equal(("Titulo", 2, 5, 3000m, 12m, "OBS", 2024), (cr.Tipo, cr.IdEmpresa, cr.IdCliente, cr.ValorPrincipal, cr.ValorDaVariacaoCambial, cr.Observacoes, cr.IdAnoAgricola));
			Assert.Equal((new DateTime(2024, 2, 5), new DateTime(2024, 2, 5)), (cr.DataVencimento, cr.DataFluxoDeCaixa));
			Assert.Equal((0, null, null, null), (cr.Id, cr.NumeroDocumento, cr.IdFatura, cr.Origem));
		}
	}
}
