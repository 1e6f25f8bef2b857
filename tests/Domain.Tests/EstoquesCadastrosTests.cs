/*
 * Tests how cost centres, budget accounts, crops and feed-mill costs take their fields from other
 * objects through Atualiza. CentroDeCustoBO and CulturaBO load related records by Id from an
 * IRepositorio substitute and keep them until the Id changes. The lazy-load tests also check when
 * change notifications are raised relative to the reload. The last test checks that the
 * service-order factory starts each order open and dated today.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.interfaces;
using Domain.Pecuaria;
using Domain.Racoes;
using NSubstitute;
using Xunit;

namespace Domain.Tests
{
	public class EstoquesCadastrosTests
	{
		private static LocalDePecuariaBO Local(int idUnidade) => new LocalDePecuariaBO
		{
			Id = 15, Nome = "POCILGA 3", Ativo = true, Capacidade = 250.5m, IdUnidadeDeMedidaDaCapacidade = 4, IdItemDeEstoque = 70, IdUnidadeDeNegocio = idUnidade
		};

		[Fact]
		public void AtualizaCentroDeCustoComOLocalDePecuaria()
		{
			var centro = new CentroDeCustoBO { Tipo = "Administrativo", Origem = "Manual" };

			// Besides copying the location's fields, Atualiza overwrites the prior origin and type
			// with "Local de pecuária" and "Produtivo", and the location Id becomes IdOrigem.
			centro.Atualiza(Local(2));

			Assert.Equal(("POCILGA 3", true, (decimal?)250.5m, (int?)4, (int?)70, (int?)15, (int?)2, "Local de pecuária", "Produtivo"),
				(centro.Nome, centro.Ativo, centro.Capacidade, centro.IdUnidadeDeMedida, centro.IdItemDeEstoque, centro.IdOrigem, centro.IdUnidade, centro.Origem, centro.Tipo));
		}

		[Fact]
		public void UnidadeDeNegocioDoCentroDeCustoECarregadaUmaVezPorIdENaoEncontradaFalha()
		{
			var repositorio = Substitute.For<IRepositorio>();
			repositorio.UnidadesDeNegocio.Consulta(2).Returns(new UnidadeDeNegocioDTO { Id = 2, Nome = "SUÍNOS" });
			repositorio.UnidadesDeNegocio.Consulta(3).Returns(new UnidadeDeNegocioDTO { Id = 3, Nome = "AVES" });
			// The unit is loaded through the repository assigned here; the substitute is
			// configured only for Ids 2 and 3.
			var centro = new CentroDeCustoBO { Repositorio = repositorio, IdUnidade = 2 };

			Assert.Equal("SUÍNOS", centro.UnidadeDeNegocio.Nome);
			Assert.Equal("SUÍNOS", centro.UnidadeDeNegocio.Nome);
			string lidaAoNotificar = null;
			// The handler reads the unit while the IdUnidade notification runs and keeps only the
			// first non-null value. This proves the unit for Id 3 is already in place when
			// listeners are told.
			PropertyChangedEventHandler leitor = (s, e) => lidaAoNotificar ??= e.PropertyName == "IdUnidade" ? centro.UnidadeDeNegocio.Nome : null;
			centro.PropertyChanged += leitor;
			centro.Atualiza(Local(3));
			centro.PropertyChanged -= leitor;
			Assert.Equal("AVES", lidaAoNotificar);
			Assert.Equal("AVES", centro.UnidadeDeNegocio.Nome);
			// There is exactly one query per Id, so the second read for Id 2 is served from the
			// cached unit.
			repositorio.UnidadesDeNegocio.Received(1).Consulta(2);
			repositorio.UnidadesDeNegocio.Received(1).Consulta(3);

			// Id 9 has no configured answer, so the substitute returns null and the getter throws
			// with the Id in its message.
			centro.IdUnidade = 9;
			Assert.Equal("Unidade de negócio 9 não encontrada!", Assert.Throws<Exception>(() => centro.UnidadeDeNegocio).Message);
		}

		[Fact]
		public void AtualizaContaDoBudgetComODTO()
		{
			var dto = new ContaDoBudgetDTO { TimeStamp = new byte[] { 1, 2 }, Nome = "INSUMOS", IdContaMae = 3, Grau = 2, Ordem = 5, Natureza = "DESPESA" };
			var conta = new ContaDoBudgetBO();

			conta.Atualiza(dto);

			Assert.Equal(("INSUMOS", (int?)3, 2, 5, "DESPESA"), (conta.Nome, conta.IdContaMae, conta.Grau, conta.Ordem, conta.Natureza));
			// Assert.Same shows that the same timestamp array reference is taken over.
			Assert.Same(dto.TimeStamp, conta.TimeStamp);
		}

		[Fact]
		public void AtualizaCulturaComODTO()
		{
			var cultura = new CulturaBO();

			cultura.Atualiza(new CulturaDTO
			{
				Nome = "SOJA", Comercial = 1, Cobertura = 2, Ativo = true, IdUnidadeDeMedida = 4, IdContaCulturasEmFormacao = 10,
				IdContaCmv = 11, IdContaDeReceita = 12, FatorDeConversaoBushelSaca = 0.4536m, PesoEspecifico = 60
			});

			Assert.Equal(("SOJA", 1, 2, true, 4, (int?)10, (int?)11, (int?)12, 0.4536m, 60),
				(cultura.Nome, cultura.Comercial, cultura.Cobertura, cultura.Ativo, cultura.IdUnidadeDeMedida, cultura.IdContaCulturasEmFormacao,
				 cultura.IdContaCmv, cultura.IdContaDeReceita, cultura.FatorDeConversaoBushelSaca, cultura.PesoEspecifico));
		}

		[Fact]
		public void ContaCmvDaCulturaECarregadaUmaVezPorIdENaoEncontradaFalha()
		{
			var repositorio = Substitute.For<IRepositorio>();
			var conta = new ContaContabilBO();
			repositorio.ContasContabeis.ConsultaConta(11).Returns(conta);
			var cultura = new CulturaBO { Repositorio = repositorio };
			var nomes = new List<string>();
			cultura.PropertyChanged += (s, e) => nomes.Add(e.PropertyName);

			cultura.Atualiza(new CulturaDTO { IdContaCmv = 11 });

			Assert.Same(conta, cultura.ContaCmv);
			Assert.Same(conta, cultura.ContaCmv);
			// The loaded account receives the crop's repository.
			Assert.Same(repositorio, conta.Repositorio);
			repositorio.ContasContabeis.Received(1).ConsultaConta(11);
			// Atualiza raises ContaCmv before IdContaCmv.
			Assert.Equal(new[] { "ContaCmv", "IdContaCmv" }, nomes);

			var outraConta = new ContaContabilBO();
			repositorio.ContasContabeis.ConsultaConta(13).Returns(outraConta);
			ContaContabilBO lidaAoNotificar = null;
			// Reading ContaCmv inside its own notification must already return the account for the
			// new Id 13.
			cultura.PropertyChanged += (s, e) => lidaAoNotificar ??= e.PropertyName == "ContaCmv" ? cultura.ContaCmv : null;
			cultura.IdContaCmv = 13;
			Assert.Same(outraConta, lidaAoNotificar);

			cultura.IdContaCmv = 12;
			Assert.Equal("Conta contábil 12 não encontrada!", Assert.Throws<Exception>(() => cultura.ContaCmv).Message);
		}

		[Fact]
		public void AtualizaCustoFabrilDeRacoesEFormaOAnoEMes()
		{
			var custo = new CustoFabrilRacoesBO();

			custo.Atualiza(new CustosFabrisRacoesDTO.Custo { IdGranja = 8, Ano = 2020, Mes = 3, Valor = 1500.75m });

			// AnoEMes is Ano × 100 + Mes, so 2020 × 100 + 3 = 202003.
			Assert.Equal((8, 2020, 3, 1500.75m, 202003), (custo.IdGranja, custo.Ano, custo.Mes, custo.Valor, custo.AnoEMes));
		}

		[Fact]
		public void CriaOrdemDeServicoEmAbertoParaHojeComListasVazias()
		{
			var fabrica = new OrdemDeServicoFactory();

			var ordem = fabrica.CriaOrdem();

			Assert.Equal((DateTime.Today, DateTime.Today, DateTime.Today, "Em Aberto"), (ordem.DataDeEmissao, ordem.DataExecucaoInicial, ordem.DataExecucaoFinal, ordem.Situacao));
			Assert.Empty(ordem.Lavouras);
			Assert.Empty(ordem.Insumos);
			Assert.Empty(ordem.Maquinas);
			Assert.Empty(ordem.Operadores);
			// Each order gets its own lists, so items added to one order never appear in another.
			Assert.NotSame(ordem.Lavouras, fabrica.CriaOrdem().Lavouras);
		}
	}
}
