/*
 * Builds competence-adjustment DTOs (AjusteDeCompetenciaDTO) from three sources. The sources are
 * nothing (today's date), a monthly income-statement filter plus one account, and a note-fiscal
 * adjustment whose adjusted entry is split into one DTO per posting. The class keeps no state, so
 * each call returns fresh objects.
 */
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;
using Infra.TypeExtension;
using System;
namespace Domain.factory
{
    public class AjusteDeCompetenciaFactory
    {
        public AjusteDeCompetenciaDTO Cria()
        {
            return new AjusteDeCompetenciaDTO
            {
                DataDeReferenciaOriginal = DateTime.Today,
                DataDeReferenciaAjustada = DateTime.Today,
            };
        }
        /// <summary>
        /// Both reference dates become the first day of the month and year read from
        /// filtro.MesFinal, so the original and adjusted dates start out equal. nomeDaConta must
        /// not be null, because it is trimmed.
        /// </summary>
        public AjusteDeCompetenciaDTO Cria(FiltroDoDemonstrativoDeResultadoMensalDTO filtro,
                                           int idConta, string nomeDaConta, string nomeDaEmpresa, string nomeDaUnidadeDeNegocio)
        {
            var ret = new AjusteDeCompetenciaDTO();
            var mesAno = new MyMonthAndYear(filtro.MesFinal);
            ret.DataDeReferenciaOriginal = new DateTime(mesAno.Year, mesAno.Month, 1);
            ret.DataDeReferenciaAjustada = new DateTime(mesAno.Year, mesAno.Month, 1);
            ret.IdContaContabil = idConta;
            ret.NomeDaContaContabil = nomeDaConta.Trim();
            // A company or business unit is filled in only when the filter holds exactly one id.
            // For example, [7] gives 7, while [3, 5] or an empty list gives 0. The same rule
            // applies to IdUnidadeDeNegocio below.
            ret.IdEmpresa = filtro.IdsEmpresas.Count == 1 ? filtro.IdsEmpresas.First() : 0;
            ret.NomeDaEmpresa = nomeDaEmpresa;
            ret.IdUnidadeDeNegocio = filtro.IdsUnidadesDeNegocio.Count == 1 ? filtro.IdsUnidadesDeNegocio.First() : 0;
            ret.NomeDaUnidadeDeNegocio = nomeDaUnidadeDeNegocio;
            return ret;
        }
        /// <summary>
        /// Returns one DTO per posting (partida) of the adjusted entry, and an empty list when
        /// there are no postings. The header fields are repeated on every DTO; account, business
        /// unit and amount come from each posting.
        /// </summary>
        public List<AjusteDeCompetenciaDTO> Cria(AjusteDeCompetenciaDeNFDTO ajusteDeNF)
        {
            var lst = new List<AjusteDeCompetenciaDTO>();
            foreach (var partida in ajusteDeNF.LancamentoAjustado.Partidas)
            {
                var ajuste = new AjusteDeCompetenciaDTO();
                ajuste.DataDeReferenciaOriginal = ajusteDeNF.DataDeReferenciaOriginal;
                ajuste.DataDeReferenciaAjustada = ajusteDeNF.DataDeReferenciaAjustada;
                ajuste.IdContaContabil = partida.IdContaContabil;
                ajuste.IdEmpresa = ajusteDeNF.IdEmpresa;
                ajuste.IdLancamento = ajusteDeNF.IdLancamento;
                ajuste.IdUnidadeDeNegocio = partida.IdUnidadeDeNegocios;
                ajuste.NomeDaContaContabil = partida.NomeDaContaContabil;
                ajuste.NomeDaEmpresa = ajusteDeNF.NomeDaEmpresa;
                ajuste.NomeDaUnidadeDeNegocio = partida.NomeDaUnidadeOuCentro;
                ajuste.NumeroDocumento = ajusteDeNF.NumeroDocumento;
                ajuste.Observacoes = ajusteDeNF.Observacoes;
                // The credit amount wins when present. Otherwise the debit amount's Value is read,
                // which throws InvalidOperationException when both are null.
                ajuste.Valor = partida.ValorCredito.HasValue ? partida.ValorCredito.Value : partida.ValorDebito.Value;
                lst.Add(ajuste);
            }
            return lst;
        }
    }
}
