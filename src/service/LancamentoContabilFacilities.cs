/*
 * Merges accounting entries and their lines, rescales the debit and credit lines of an entry to
 * match its value, clones lines and totals debits to a given account. The DTO merge adds up Valor
 * and folds each entry's lines into the result through ConsolidaPartidas. The BO merge collects
 * every line first and lets the BO merge them once at the end. RecalculaPartidas splits an entry's
 * lines by side and hands each side to RecalculaDebitos or RecalculaCreditos, which spread the
 * reference value in proportion and put the rounding remainder on the last line. The class holds
 * no state, so the calls do not depend on each other's order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.bo;
using DataTransfer;

namespace Domain.service
{
    /// <summary>
    /// Classe de serviços para manipulação de lançamentos contábeis 
    /// que são comuns a ambos tipos de objetos de domínio.
    /// </summary>
    public class LancamentoContabilFacilities
    {
        /// <summary>
        /// Consolida os lançamentos conforme implementação.
        /// As partidas de projetos ou lotes são ignoradas no processo de consolidação.
        /// </summary>
        /// <param name="lancamentos">Lista de lançamentos a serem consolidados</param>
        /// <returns>DTO que representa o lançamento consolidado</returns>
        public LancamentoContabilDTO ConsolidaLancamentos(List<LancamentoContabilDTO> lancamentos)
        {
            if (lancamentos.Count == 0)
            {
                // An empty list gives null rather than an entry with a zero value.
                return null;
            }

            LancamentoContabilDTO lancamentoConsolidado = null;

            foreach (LancamentoContabilDTO lancamento in lancamentos)
            {
                // Only the first entry supplies IdAnoAgricola and IdEmpresa; later entries are not
                // compared on these, only their values and lines are added in.
                if (lancamentoConsolidado == null)
                {
                    lancamentoConsolidado = new LancamentoContabilDTO();
                    lancamentoConsolidado.IdAnoAgricola = lancamento.IdAnoAgricola;
                    lancamentoConsolidado.IdEmpresa = lancamento.IdEmpresa;
                    lancamentoConsolidado.Valor = default(decimal);
                }
                lancamentoConsolidado.Valor += lancamento.Valor;
                // The consolidated list is merged and then reordered debits-first once for every
                // source entry, not once at the end.
                new LancamentoContabilFacilities().ConsolidaPartidas(lancamentoConsolidado.Partidas, lancamento.Partidas);
            }

            return lancamentoConsolidado;
        }

        /// <summary>
        /// Consolida os lançamentos conforme a implementação.
        /// </summary>
        /// <param name="lancamentos">Lista de lançamentos a serem consolidados</param>
        /// <returns>Lançamento consolidado</returns>
        public LancamentoContabilBO ConsolidaLancamentos(List<LancamentoContabilBO> lancamentos)
        {
            // This overload also accepts a null list and returns null for it.
            if (lancamentos == null || !lancamentos.Any())
            {
                return null;
            }

            LancamentoContabilBO lancamentoConsolidado = null;

            foreach (LancamentoContabilBO lancamento in lancamentos)
            {
                if (lancamentoConsolidado == null)
                {
                    lancamentoConsolidado = new LancamentoContabilBO
                    {
                        IdAnoAgricola = lancamento.IdAnoAgricola,
                        IdEmpresa = lancamento.IdEmpresa,
                        Valor = default(decimal)
                    };
                }
                lancamentoConsolidado.Valor += lancamento.Valor;
                // Lines are only gathered here and merged once by the BO below, after all entries
                // are added.
                lancamentoConsolidado.AdicionaPartidas(lancamento.Partidas);
            }

            lancamentoConsolidado.ConsolidaPartidas();

            return lancamentoConsolidado;
        }

        /// <summary>
        /// Consolida as partidas do lançamento de acordo com a implementação. 
        /// </summary>
        /// <param name="partidasConsolidadas">A lista onde estão as partidas consolidadas</param>
        /// <param name="partidas">Lista de partidas a serem consolidadas</param>
        public void ConsolidaPartidas(BindingList<LancamentoContabilDTO.Partida> partidasConsolidadas, IEnumerable<LancamentoContabilDTO.Partida> partidas)
        {
            foreach (var partida in partidas)
            {
                // A line matches when it is on the same side (both lack a debit value or both lack
                // a credit value) and has the same account, cost centre, business unit and
                // client/supplier ids; the first such line wins. E.g. debits of 100 and 30 with
                // all four ids equal become one debit of 130.
                var partidaConsolidada = partidasConsolidadas.Where(
                    p =>
                        ((!p.ValorDebito.HasValue && !partida.ValorDebito.HasValue)
                         ||
                         (!p.ValorCredito.HasValue && !partida.ValorCredito.HasValue))
                        &&
                        (p.IdContaContabil == partida.IdContaContabil &&
                         p.IdCentroDeCustos == partida.IdCentroDeCustos &&
                         p.IdUnidadeDeNegocios == partida.IdUnidadeDeNegocios &&
                         p.IdClienteFornecedor == partida.IdClienteFornecedor)
                    ).FirstOrDefault();

                if (partidaConsolidada == null)
                {
                    // A clone goes into the list so that later sums do not change the caller's
                    // line; Id 0 and a null TimeStamp mark it as a new line, not tied to its
                    // source record.
                    partidaConsolidada = partida.Clona();
                    partidaConsolidada.Id = 0;
                    partidaConsolidada.TimeStamp = null;
                    partidasConsolidadas.Add(partidaConsolidada);
                }
                else
                {
                    // The side to add to is chosen by whether the merged line already carries a
                    // debit value.
                    if (partidaConsolidada.ValorDebito != null)
                    {
                        partidaConsolidada.ValorDebito += partida.ValorDebito;
                    }
                    else
                    {
                        partidaConsolidada.ValorCredito += partida.ValorCredito;
                    }
                }
            }

            // Rebuilds the list as all debit lines and then all credit lines, each in first-seen
            // order; a line with neither value is not put back.
            var debitos = partidasConsolidadas.Where(partida => partida.ValorDebito != null).ToList();
            var creditos = partidasConsolidadas.Where(partida => partida.ValorCredito != null).ToList();
            partidasConsolidadas.Clear();
            foreach (var debito in debitos)
            {
                partidasConsolidadas.Add(debito);
            }

            foreach (var credito in creditos)
            {
                partidasConsolidadas.Add(credito);
            }
        }

        /// <summary>
        /// Recalcula os débitos e créditos do lançamento de acordo com a sua implementação.
        /// </summary>
        /// <param name="lancamento">O lançamento cujas partidas serão recalculadas</param>
        public void RecalculaPartidas(LancamentoContabilDTO lancamento)
        {
            if (lancamento.Partidas == null)
            {
                return;
            }
            List<LancamentoContabilDTO.Partida> debitos = lancamento.Partidas.Where(p => p.ValorDebito != null).ToList();
            List<LancamentoContabilDTO.Partida> creditos = lancamento.Partidas.Where(p => p.ValorCredito != null).ToList();
            // Both sides are scaled to the same entry value, so after this the debit total and the
            // credit total each equal Valor.
            RecalculaDebitos(debitos, lancamento.Valor.Value);
            RecalculaCreditos(creditos, lancamento.Valor.Value);
        }

        public void RecalculaDebitos(List<LancamentoContabilDTO.Partida> debitos, Decimal valorDeReferencia)
        {
            if (!debitos.Any())
            {
                return;
            }

            // A zero reference leaves the lines as they were instead of setting them to zero.
            if (valorDeReferencia == Decimal.Zero)
            {
                return;
            }

            var somaDebitosOriginal = debitos.Select(p => p.ValorDebito.Value).Sum();

            foreach (LancamentoContabilDTO.Partida partida in debitos)
            {
                // Each line becomes its share of the reference, rounded to two decimals (ties go
                // to the even digit). E.g. debits 1, 1, 1 with reference 100 give 33.33 each. When
                // every original is zero, all lines become 0.
                partida.ValorDebito = somaDebitosOriginal == 0 ? 0 : Math.Round(partida.ValorDebito.Value / somaDebitosOriginal * valorDeReferencia,2);
            }

            var somaDebitosRecalculados = debitos.Select(p => p.ValorDebito.Value).Sum();
            var diferenca = valorDeReferencia - somaDebitosRecalculados;

            if (diferenca == 0)
            {
                return;
            }

            // The rounding remainder goes to the last line: in the example, 100 − 99.99 = 0.01
            // makes it 33.34. With all-zero originals, the whole reference lands on this line.
            debitos.Last().ValorDebito += diferenca;
        }

        /// <summary>
        /// Works like RecalculaDebitos on credit values: proportional two-decimal shares, with the
        /// remainder added to the last credit line.
        /// </summary>
        public void RecalculaCreditos(List<LancamentoContabilDTO.Partida> creditos, Decimal valorDeReferencia)
        {
            if (!creditos.Any())
            {
                return;
            }

            if (valorDeReferencia == Decimal.Zero)
            {
                return;
            }

            var somaCreditosOriginal = creditos.Select(p => p.ValorCredito.Value).Sum();

            foreach (LancamentoContabilDTO.Partida partida in creditos)
            {
                partida.ValorCredito = somaCreditosOriginal == 0 ? 0 : Math.Round(partida.ValorCredito.Value / somaCreditosOriginal * valorDeReferencia,2);
            }

            var somaCreditosRecalculados = creditos.Select(p => p.ValorCredito.Value).Sum();
            var diferenca = valorDeReferencia - somaCreditosRecalculados;

            if (diferenca == 0)
            {
                return;
            }

            creditos.Last().ValorCredito += diferenca;
        }

        /// <summary>
        /// Gives a new list of Clona copies; unlike ConsolidaPartidas, it keeps each copy's Id and
        /// TimeStamp. An empty input gives an empty list.
        /// </summary>
        public List<LancamentoContabilDTO.Partida> ClonaPartidas(List<LancamentoContabilDTO.Partida> partidas)
        {
            List<LancamentoContabilDTO.Partida> partidasClonadas = new List<LancamentoContabilDTO.Partida>();
            foreach (LancamentoContabilDTO.Partida partida in partidas)
            {
                partidasClonadas.Add(partida.Clona());
            }
            return partidasClonadas;
        }

        public decimal ValorDespesasAReembolsar(ContaContabilBO contaDeDespesasAReembolsar, BindingList<LancamentoContabilDTO.Partida> partidas)
        {
            if (contaDeDespesasAReembolsar == null)
            {
                return 0.0m;
            }

            if (partidas == null)
            {
                return 0.0m;
            }

            // Sums only the debit values on lines whose account id equals the given account's Id,
            // ignoring credits. When no line matches, the sum is 0.
            return
                partidas.Where(p => p.ValorDebito.HasValue && p.IdContaContabil == contaDeDespesasAReembolsar.Id).
                    Select(p => p.ValorDebito.Value).Sum();
        }
    }
}
