/*
 * Decides whether an accounting entry may be recorded on a given date, and throws an exception
 * when it may not. The Valida overloads accept the date if it falls strictly after the accounting
 * closing date, if the user's profile holds the out-of-deadline permission, if the user has a
 * current temporary authorization covering the date, or, where the flag exists, if the entry is a
 * forecast. ValidaAnoAgricola separately rejects entries whose agricultural year is inactive,
 * unless the session user's profile grants the inactive-year permission. The closing date is read
 * from the system parameters once and then cached for the life of the instance.
 */
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.interfaces;
using Domain.service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// Valida um lançamento de acordo com a data de encerramento da contabilidade.
    /// </summary>
    public class LancamentoContabilValidator : BasicService
    {
        /// <summary>
        /// Functionality identifiers looked up against the user's profile through
        /// PermissoesPorFuncionalidade.ConsultaPermissao; having any association for the profile
        /// counts as having the permission.
        /// </summary>
        private const int PermitirLancamentoEmAnosAgricolasInativos = 192;
        private const int PermitirLancamentoForaDoPrazoContabil = 703;
        private const string ParametroDataFechamentoContabil = "DATA_FECHAMENTO_CONTABIL";

        public LancamentoContabilValidator(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Valida o lançamento baseado na data atual e na data de encerramento da contabilidade.
        /// </summary>
        /// <param name="dataDeReferencia">Data de lançamento.</param>
        /// <param name="usuario">"Usuário que está logado"</param>
        /// <param name="isPrevisao">"Indica se é um lançamento de previsão"</param>
        public void Valida(DateTime dataDeReferencia, UsuarioDTO usuario, bool isPrevisao)
        {
            // The checks short-circuit in order, so the closing date is read first even for
            // forecasts: if the closing-date parameter is missing, the exception from
            // DataDeEncerramento is thrown before isPrevisao is considered.
            if (isDentroDoPrazo(dataDeReferencia) ||
                isPermitidoForaDoPrazo(usuario)
                || isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(dataDeReferencia, usuario) ||
                isPrevisao)
                return;

            throw new Exception($"A contabilidade de {dataDeReferencia:dd/MM/yyyy} já está encerrada!");
        }

        /// <summary>
        /// A null date skips every check and returns without error; otherwise this follows the same
        /// rules as the non-nullable overload.
        /// </summary>
        public void Valida(DateTime? dataDeReferencia, UsuarioDTO usuario, bool isPrevisao)
        {
            if (dataDeReferencia == null)
                return;

            if (isDentroDoPrazo((DateTime)dataDeReferencia) ||
                isPermitidoForaDoPrazo(usuario)
                || isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo((DateTime)dataDeReferencia, usuario) ||
                isPrevisao)
                return;

            throw new Exception($"A contabilidade de {dataDeReferencia:dd/MM/yyyy} já está encerrada!");

        }

        public void Valida(DateTime dataDeReferencia, int idUsuario, bool isPrevisao)
        {
            // An id with no matching user returns silently, so that entry is accepted without any
            // date check.
            var usuario = repositorio.Usuarios.Consulta(idUsuario);

            if (usuario == null)
                return;

            if (isDentroDoPrazo(dataDeReferencia) ||
                isPermitidoForaDoPrazo(usuario)
                || isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(dataDeReferencia, usuario) ||
                isPrevisao)
                return;

            throw new Exception($"A contabilidade de {dataDeReferencia:dd/MM/yyyy} já está encerrada!");
        }

        public void Valida(DateTime dataDeReferencia)
        {
            // Uses the session user and has no forecast flag, so forecasts get no exemption
            // through this overload. With no session user there is no permission to check.
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();

            if (isDentroDoPrazo(dataDeReferencia) || (usuario != null &&
                (isPermitidoForaDoPrazo(usuario) || isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(dataDeReferencia, usuario))))
                return;

            throw new Exception($"A contabilidade de {dataDeReferencia:dd/MM/yyyy} já está encerrada!");
        }

        /// <summary>
        /// Messages for the current and the original agricultural year are collected first, so both
        /// problems are reported together in one exception, one line each.
        /// </summary>
        public void ValidaAnoAgricola(LancamentoContabilDTO lancamento)
        {

            var mensagemDeErro = new StringBuilder();


            AnoAgricolaBO anoAgricola = repositorio.AnosAgricolas.Consulta(lancamento.IdAnoAgricola);

            if (anoAgricola != null && !anoAgricola.Ativo)
            {
                var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();

                // With no session user the inactive year is not reported, so the entry passes this
                // check.
                if (usuario != null && repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, PermitirLancamentoEmAnosAgricolasInativos) == null)
                {
                    mensagemDeErro.AppendLine($"O ano {anoAgricola.AnoFormatado} está inativo!");
                }
            }

            // The original year is checked only when it is set (greater than zero) and differs
            // from the current one, which avoids reporting the same year twice.
            if (lancamento.IdAnoAgricolaOriginal > 0 && lancamento.IdAnoAgricolaOriginal != lancamento.IdAnoAgricola)
            {
                AnoAgricolaBO anoAgricolaOriginal = repositorio.AnosAgricolas.Consulta(lancamento.IdAnoAgricolaOriginal);

                if (anoAgricolaOriginal != null && !anoAgricolaOriginal.Ativo)
                {
                    var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();

                    if (usuario != null && repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, PermitirLancamentoEmAnosAgricolasInativos) == null)
                    {
                        mensagemDeErro.AppendLine($"O ano {anoAgricolaOriginal.AnoFormatado} está inativo!");
                    }
                }
            }

            if (mensagemDeErro.Length > 0)
                throw new Exception(mensagemDeErro.ToString());
        }

        /// <summary>
        /// Only a value that was found is cached; when the parameter is absent, each access queries
        /// it again and throws.
        /// </summary>
        private DateTime DataDeEncerramento
        {
            get
            {
                if (dataDeEncerramento.HasValue)
                    return dataDeEncerramento.Value;

                dataDeEncerramento = repositorio.ParametrosDeSistema.ValorDeParametroAsNullableDateTime(ParametroDataFechamentoContabil);

                if (!dataDeEncerramento.HasValue)
                    throw new Exception("Data de encerramento contábil não encontrada!");

                return dataDeEncerramento.Value;
            }
        }
        private DateTime? dataDeEncerramento;

        private bool isDentroDoPrazo(DateTime dataDeReferencia)
        {
            // The date must be strictly later than the closing date, and time of day counts.
            // Example: with closing date 31/01 at 00:00, an entry on 31/01 at 00:00 compares as 0
            // and is closed, while 31/01 at 10:00 or 01/02 compares as greater than 0 and is open.
            return DateTime.Compare(dataDeReferencia, DataDeEncerramento) > 0;
        }

        /// <summary>
        /// The same permission check exists for UsuarioDTO and UsuarioBO, because the Valida
        /// overloads receive either type.
        /// </summary>
        private bool isPermitidoForaDoPrazo(UsuarioDTO usuario)
        {
            var associacao = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, PermitirLancamentoForaDoPrazoContabil);

            return (associacao != null);
        }

        private bool isPermitidoForaDoPrazo(UsuarioBO usuario)
        {
            var associacao = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, PermitirLancamentoForaDoPrazoContabil);

            return (associacao != null);
        }

        /// <summary>
        /// Only authorizations returned as current for the user are considered. The date is
        /// accepted when any one of them covers it, with both range ends inclusive.
        /// </summary>
        private bool isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(DateTime dataDeReferencia, UsuarioDTO usuario)
        {
            List<AutorizacaoDeLancamentoForaDoPrazoBO> autorizacoes = repositorio.AutorizacoesDeLancamentoForaDoPrazo.ListaAutorizacoesVigentes(usuario.Id);

            if (!autorizacoes.Any())
                return false;

            var autorizacoesValidas = autorizacoes.Any(a => (a.DataDeReferenciaInicial <= dataDeReferencia) && (a.DataDeReferenciaFinal >= dataDeReferencia));

            if (!autorizacoesValidas)
                return false;

            return true;
        }

        private bool isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(DateTime dataDeReferencia, UsuarioBO usuario)
        {
            List<AutorizacaoDeLancamentoForaDoPrazoBO> autorizacoes = repositorio.AutorizacoesDeLancamentoForaDoPrazo.ListaAutorizacoesVigentes(usuario.Id);

            if (!autorizacoes.Any())
                return false;

            var autorizacoesValidas = autorizacoes.Any(a => (a.DataDeReferenciaInicial <= dataDeReferencia) && (a.DataDeReferenciaFinal >= dataDeReferencia));

            if (!autorizacoesValidas)
                return false;

            return true;
        }
    }
}
