/*
 * Tests LancamentoContabilValidator against an NSubstitute repository. The closing date comes from
 * the parameter "DATA_FECHAMENTO_CONTABIL", set to 31 March 2024, and by default no out-of-period
 * authorisation is listed. Dates up to the closing instant are rejected unless the profile has
 * permission 703, a current authorisation covers the date, or the previsão flag is set.
 * ValidaAnoAgricola rejects inactive current and original years unless permission 192 is granted.
 * Permite and Autoriza configure the substitute per test.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using NSubstitute;
using Xunit;

namespace Domain.Tests
{
	public class ServicosContabeisValidatorTests
	{
		private static readonly DateTime Encerramento = new DateTime(2024, 3, 31);
		private static readonly UsuarioDTO Usuario = new UsuarioDTO { Id = 4, IdPerfil = 2 };
		/// <summary>
		/// xUnit builds a new instance per test, so each test starts from a fresh substitute and
		/// the constructor defaults.
		/// </summary>
		private readonly IRepositorio repositorio = Substitute.For<IRepositorio>();

		public ServicosContabeisValidatorTests()
		{
			repositorio.ParametrosDeSistema.ValorDeParametroAsNullableDateTime("DATA_FECHAMENTO_CONTABIL").Returns(Encerramento);
			// The catch-all empty list is overridden for user 4 whenever Autoriza runs.
			repositorio.AutorizacoesDeLancamentoForaDoPrazo.ListaAutorizacoesVigentes(Arg.Any<int>()).Returns(new List<AutorizacaoDeLancamentoForaDoPrazoBO>());
		}

		private LancamentoContabilValidator Validador => new LancamentoContabilValidator(repositorio);

		/// <summary>
		/// Permission is looked up by profile id 2 from the user, and any returned object counts as
		/// granted.
		/// </summary>
		private void Permite(int funcionalidade) =>
			repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(2, funcionalidade).Returns(new PermissaoPorFuncionalidadeBO());

		private void Autoriza(int dia1, int dia2) =>
			repositorio.AutorizacoesDeLancamentoForaDoPrazo.ListaAutorizacoesVigentes(4).Returns(new List<AutorizacaoDeLancamentoForaDoPrazoBO>
			{
				new AutorizacaoDeLancamentoForaDoPrazoBO { DataDeReferenciaInicial = new DateTime(2024, 3, dia1), DataDeReferenciaFinal = new DateTime(2024, 3, dia2) }
			});

		[Fact]
		public void ValidaAceitaDataPosteriorAoEncerramentoERecusaDataEncerrada()
		{
			// 31 March at 10:00 passes while 31 March at midnight fails, so the date must be
			// strictly after the closing instant.
			Validador.Valida(Encerramento.AddHours(10), Usuario, false);

			var erro = Assert.Throws<Exception>(() => Validador.Valida(Encerramento, Usuario, false));
			Assert.Equal("A contabilidade de 31/03/2024 já está encerrada!", erro.Message);
			Autoriza(1, 15);
			// An authorisation for 1–15 March does not cover 16 March.
			Assert.Throws<Exception>(() => Validador.Valida(new DateTime(2024, 3, 16), Usuario, false));
		}

		[Theory]
		[InlineData("permissao")]
		[InlineData("autorizacao")]
		[InlineData("previsao")]
		public void ValidaDeixaLancarNoPeriodoEncerradoComPermissaoAutorizacaoOuPrevisao(string motivo)
		{
			if (motivo == "permissao") Permite(703);
			if (motivo == "autorizacao") Autoriza(1, 15);

			// Both 15 March and 1 March pass, so each exemption covers the whole closed range
			// checked here.
			Validador.Valida(new DateTime(2024, 3, 15), Usuario, motivo == "previsao");
			Validador.Valida(new DateTime(2024, 3, 1), Usuario, motivo == "previsao");
		}

		[Fact]
		public void ValidaSemDataDeEncerramentoLancaExcecaoMesmoParaPrevisao()
		{
			// Without a closing date the validator throws even for a far-future date with the
			// previsão flag set.
			repositorio.ParametrosDeSistema.ValorDeParametroAsNullableDateTime("DATA_FECHAMENTO_CONTABIL").Returns((DateTime?)null);

			var erro = Assert.Throws<Exception>(() => Validador.Valida(new DateTime(2030, 1, 1), Usuario, true));
			Assert.Equal("Data de encerramento contábil não encontrada!", erro.Message);
		}

		[Fact]
		public void ValidaComDataAnulavelAceitaNuloERecusaDataEncerrada()
		{
			// A null date is accepted without any check.
			Validador.Valida((DateTime?)null, Usuario, false);
			Validador.Valida((DateTime?)new DateTime(2024, 4, 1), Usuario, false);

			var erro = Assert.Throws<Exception>(() => Validador.Valida((DateTime?)new DateTime(2024, 3, 5), Usuario, false));
			Assert.Equal("A contabilidade de 05/03/2024 já está encerrada!", erro.Message);
			Permite(703);
			Validador.Valida((DateTime?)new DateTime(2024, 3, 5), Usuario, false);
		}

		[Fact]
		public void ValidaPeloIdDoUsuarioConsultaOUsuario()
		{
			var data = new DateTime(2024, 3, 5);
			// Id 99 has no user configured in the substitute, and the call does not throw even
			// though 5 March is closed.
			Validador.Valida(data, 99, false);
			repositorio.Usuarios.Consulta(4).Returns(new UsuarioBO { Id = 4, IdPerfil = 2 });

			var erro = Assert.Throws<Exception>(() => Validador.Valida(data, 4, false));
			Assert.Equal("A contabilidade de 05/03/2024 já está encerrada!", erro.Message);
			Validador.Valida(data, 4, true);
			// A one-day authorisation from 5 to 5 March covers 5 March, so both bounds are
			// inclusive.
			Autoriza(5, 5);
			Validador.Valida(data, 4, false);
		}

		[Fact]
		public void ValidaComUsuarioDaSessaoNaoIsentaPrevisao()
		{
			var data = new DateTime(2024, 3, 5);
			repositorio.Usuarios.ConsultaUsuarioDaSessao().Returns(new UsuarioBO { Id = 4, IdPerfil = 2 });
			// This overload reads the session user and has no previsão flag, so only permission or
			// authorisation exempts a closed date.
			Validador.Valida(new DateTime(2024, 4, 1));

			var erro = Assert.Throws<Exception>(() => Validador.Valida(data));
			Assert.Equal("A contabilidade de 05/03/2024 já está encerrada!", erro.Message);
			Permite(703);
			Validador.Valida(data);
		}

		[Theory]
		[InlineData(false, "O ano 2022/2023 está inativo!\nO ano 2021/2022 está inativo!\n")]
		[InlineData(true, null)]
		public void ValidaAnoAgricolaRecusaAnoAtualEOriginalInativos(bool temPermissao192, string mensagem)
		{
			repositorio.AnosAgricolas.Consulta(5).Returns(new AnoAgricolaBO { Ativo = false, AnoFormatado = "2022/2023" });
			repositorio.AnosAgricolas.Consulta(6).Returns(new AnoAgricolaBO { Ativo = false, AnoFormatado = "2021/2022" });
			repositorio.AnosAgricolas.Consulta(7).Returns(new AnoAgricolaBO { Ativo = true, AnoFormatado = "2023/2024" });
			repositorio.Usuarios.ConsultaUsuarioDaSessao().Returns(new UsuarioBO { Id = 4, IdPerfil = 2 });
			if (temPermissao192) Permite(192);
			// Permission 703 is granted in both cases, so the outcome depends only on permission
			// 192.
			Permite(703);

			// Record.Exception returns null when nothing is thrown, matching the null expected
			// message in the permitted case.
			var erro = Record.Exception(() => Validador.ValidaAnoAgricola(new LancamentoContabilDTO { IdAnoAgricola = 5, IdAnoAgricolaOriginal = 6 }));
			Validador.ValidaAnoAgricola(new LancamentoContabilDTO { IdAnoAgricola = 7, IdAnoAgricolaOriginal = 7 });

			// Each inactive year adds a line ending in a newline, the current year before the
			// original one.
			Assert.Equal(mensagem?.Replace("\n", Environment.NewLine), erro?.Message);
		}
	}
}
