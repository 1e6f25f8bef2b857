using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer;
using DataTransfer.DTO;
using Domain.entity;

namespace Domain.Servicos
{
    public class AjusteDeCompetenciaDeNFFactory
    {
        /// <summary>
        /// Builds an adjustment DTO for the revenue entry of a service invoice; its tax lines come
        /// from the tax entry when one is given, or else from the tax rates.
        /// </summary>
        public AjusteDeCompetenciaDeNFDTO Cria(
            LancamentoContabilDTO lancamentoDaReceita, 
            LancamentoContabilDTO lancamentoDosImpostos, 
            IEnumerable<Imposto> impostos)
        {
            // Rejects any entry that did not come from a service-invoice revenue, before any field
            // is read.
            if (lancamentoDaReceita.Origem != "NotaFiscalDeServicosReceita")
                throw new Exception("Operação disponível apenas para lançamentos de receitas originados em notas fiscais de serviços!");
            
            var retorno = new AjusteDeCompetenciaDeNFDTO();

            // The reference date is moved to the first day of its month, and it throws if
            // DataReferencia is null.
            retorno.DataDeReferenciaOriginal = new DateTime(lancamentoDaReceita.DataReferencia.Value.Year, lancamentoDaReceita.DataReferencia.Value.Month, 1);
            // The adjusted date starts equal to the original one, so the caller only has to change
            // it.
            retorno.DataDeReferenciaAjustada = retorno.DataDeReferenciaOriginal;
            retorno.IdEmpresa = lancamentoDaReceita.IdEmpresa;
            retorno.NomeDaEmpresa = lancamentoDaReceita.NomeDaEmpresa;
            retorno.IdLancamento = lancamentoDaReceita.Id;
            retorno.NumeroDocumento = lancamentoDaReceita.NumeroDocumento;
            retorno.Observacoes = lancamentoDaReceita.Historico;

            retorno.LancamentoAjustado = new LancamentoContabilDTO();

            // Revenue lines are the ones with no client or supplier, where a null Id or an Id of
            // zero are treated the same way.
            var partidasDeReceita = lancamentoDaReceita.Partidas.Where(p => p.IdClienteFornecedor is null || p.IdClienteFornecedor == 0).ToList();

            retorno.LancamentoAjustado.AdicionaPartidas(partidasDeReceita);

            if (lancamentoDosImpostos != null)
            {
                // Se o lançamento de impostos foi localizado, utiliza as partidas de impostos deste lançamento
                var partidasDeImpostos = lancamentoDosImpostos.Partidas.Where(p => p.IdUnidadeDeNegocios.HasValue).ToList();
                retorno.LancamentoAjustado.AdicionaPartidas(partidasDeImpostos);
            }
            else
            {
                // Se o lançamento dos impostos não foi localizado, cria um lançamento a partir de sua origem, ou seja, da listagem das partidas do lançamento de receitas e das alíquotas de impostos cadastradas na tabela Imposto.

                var unidadeDeNegocios = partidasDeReceita.Where(p => p.IdUnidadeDeNegocios != null).FirstOrDefault();

                // Separa os valores creditados e debitados das partidas de receitas
                var totalCreditado = partidasDeReceita.Where(p => p.ValorCredito != null).Select(p => p.ValorCredito.Value).Sum();
                // The client filter repeats the one used when choosing partidasDeReceita, so here
                // it never removes anything.
                var totalDebitado = partidasDeReceita.Where(p => p.ValorDebito != null && (p.IdClienteFornecedor is null || p.IdClienteFornecedor == 0)).Select(p => p.ValorDebito.Value).Sum();

                // Calcula o valor total que será utilizado como base de cálculo de impostos
                var valorTotalParaImpostos = totalDebitado + totalCreditado;

                // Cria as partidas de impostos e acumula seus valores no DTO
                foreach (var imposto in impostos)
                {
                    // Taxes with a zero rate or no debit account are skipped.
                    if (imposto.Aliquota != 0 && imposto.CodigoReduzidoContaContabilDebito != 0)
                    {
                        var novaPartida = new LancamentoContabilDTO.Partida
                        {
                            CodigoReduzidoDaContaContabil = imposto.CodigoReduzidoContaContabilDebito,
                            ExigeCentroDeCustos = false,
                            ExigeUnidadeDeNegocios = true,
                            IdContaContabil = imposto.IdContaContabilDebito.Value,
                            IdUnidadeDeNegocios = unidadeDeNegocios?.IdUnidadeDeNegocios,
                            NomeDaContaContabil = $"{imposto.CodigoReduzidoContaContabilDebito} - {imposto.NomeContaContabilDebito}",
                            NomeDaUnidadeOuCentro = unidadeDeNegocios is null ? string.Empty : unidadeDeNegocios.NomeDaUnidadeOuCentro,
                            ValorDebito = decimal.Round(valorTotalParaImpostos * imposto.Aliquota / 100, 2)
                        };

                        retorno.LancamentoAjustado.Partidas.Add(novaPartida);
                    }
                }

            }

            return retorno;
        }
    }
}
