/*
 * Creates ContaAReceber receivables. One overload turns an invoice (FaturaDTO) duplicate into a
 * local-currency title, and another creates a blank "Previsao" form. Others split a model
 * receivable into numbered installments, with a foreign-currency path, or copy the main fields of
 * one. These mirror the payable factory's model-based overloads, without interest provisioning.
 * The class holds no state.
 */
using DataTransfer.DTO;
using Domain.entity;
using System;
namespace Domain.factory
{
    public class ContaAReceberFactory
    {
        /// <summary>
        /// Maps one duplicate of an invoice to a title in currency 1. Due and cash-flow dates come
        /// from the duplicate, and the crop year from the invoice, whose .Value throws when the
        /// invoice has none. Only ValorPrincipal is set from the duplicate's value. Without a
        /// document number, invoice 42 gives "Fatura 42".
        /// </summary>
        public ContaAReceber Cria(FaturaDTO.Duplicata duplicata, FaturaDTO faturaDTO)
        {
            return new ContaAReceber
            {
                DataEmissao = faturaDTO.DataDeEmissao,
                DataFluxoDeCaixa = duplicata.DataVencimento,
                DataVencimento = duplicata.DataVencimento,
                IdAnoAgricola = faturaDTO.IdAnoAgricola.Value,
                IdCliente = faturaDTO.IdCliente,
                IdEmpresa = faturaDTO.IdEmpresa,
                IdFatura = faturaDTO.Id,
                IdUnidadeDeNegocio = duplicata.IdUnidadeDeNegocio,
                IdMoeda = 1,
                NfEntrada = duplicata.NFEntrada,
                NumeroDocumento = string.IsNullOrEmpty(duplicata.NumeroDocumento) ? string.Format("Fatura {0}", faturaDTO.Id) : duplicata.NumeroDocumento,
                NumeroParcela = duplicata.NumeroParcela,
                Tipo = "Titulo",
                ValorPrincipal = duplicata.Valor
            };
        }

        /// <summary>
        /// Blank forecast receivable for a new-entry form. Null currency or crop year arguments are
        /// handled the same way as in the payable factory, and the currency id is 1 either way.
        /// </summary>
        public ContaAReceber Cria(MoedaDTO moeda, AnoAgricolaDTO anoAgricola)
        {
            return new ContaAReceber
            {
                Tipo = "Previsao",
                IdMoeda = 1,
                NomeDaMoeda = moeda == null ? string.Empty : moeda.Nome,
                SimboloDaMoeda = moeda == null ? string.Empty : moeda.Simbolo,
                IdAnoAgricola = anoAgricola == null ? 0 : anoAgricola.Id,
                NomeDoAnoAgricola = anoAgricola == null ? null : anoAgricola.AnoFormatado,
                LancamentoContabil = new LancamentoContabilDTO(),
                DataEmissao = DateTime.Today,
                DataVencimento = DateTime.Today,
                DataFluxoDeCaixa = DateTime.Today
            };
        }
        /// <summary>
        /// Builds installment parcela.NumeroParcela out of numeroTotalDeParcelas from a model
        /// receivable. Id is set to 0 and TimeStamp to null, so the result carries none of the
        /// model's identity.
        /// </summary>
        public ContaAReceber Cria(ContaAReceber modelo, ParcelaDTO parcela, int numeroTotalDeParcelas)
        {
            // The ValorPrincipal set in this initializer is replaced by the branch below, on both
            // paths.
            var contaAReceber = new ContaAReceber
            {
                Tipo = modelo.Tipo,
                IdMoeda = modelo.IdMoeda,
                IdEmpresa = modelo.IdEmpresa,
                IdCliente = modelo.IdCliente,
                IdFatura = modelo.IdFatura,
                IdUnidadeDeNegocio = modelo.IdUnidadeDeNegocio,
                NumeroDocumento = modelo.NumeroDocumento,
                DataEmissao = modelo.DataEmissao,
                Observacoes = modelo.Observacoes,
                IdAnoAgricola = modelo.IdAnoAgricola,
                Id = 0,
                TimeStamp = null,
                NumeroParcela = string.Format("{0}/{1}", parcela.NumeroParcela, numeroTotalDeParcelas),
                DataVencimento = parcela.DataVencimento,
                DataFluxoDeCaixa = parcela.DataVencimento,
                ValorPrincipal = modelo.DocumentoEmMoedaEstrangeira == null ? parcela.ValorPrincipal : modelo.DocumentoEmMoedaEstrangeira.ValorPrincipalAoCambioFinal,
                Origem = modelo.Origem,
                IdOrigem = modelo.IdOrigem,
                EmailDoCliente = modelo.EmailDoCliente,
                IdContaContabilCliente = modelo.IdContaContabilCliente,
                NfEntrada = modelo.NfEntrada,
                NomeDaEmpresa = modelo.NomeDaEmpresa,
                NomeDaMoeda = modelo.NomeDaMoeda,
                NomeDaUnidadeDeNegocio = modelo.NomeDaUnidadeDeNegocio,
                NomeDoCliente = modelo.NomeDoCliente,
                NomeFantasiaDoCliente = modelo.NomeFantasiaDoCliente,
                SimboloDaMoeda = modelo.SimboloDaMoeda,
                CodigoDoTipoDeDocumento = modelo.CodigoDoTipoDeDocumento
            };
            // Without a foreign-currency document, the principal is just the installment's
            // principal.
            if (modelo.DocumentoEmMoedaEstrangeira == null)
            {
                contaAReceber.ValorPrincipal = parcela.ValorPrincipal;
            }
            else
            {
                // The model's document is cloned, its identity is cleared, and it gets this
                // installment's principal before Calcula runs. The principal is then read at the
                // initial exchange rate, with the total exchange variation beside it. The
                // installment's total is kept as the amount in foreign currency. No interest is
                // carried on this path.
                contaAReceber.DocumentoEmMoedaEstrangeira = modelo.DocumentoEmMoedaEstrangeira.Clona();
                contaAReceber.DocumentoEmMoedaEstrangeira.Id = 0;
                contaAReceber.DocumentoEmMoedaEstrangeira.TimeStamp = null;
                contaAReceber.DocumentoEmMoedaEstrangeira.ValorPrincipal = parcela.ValorPrincipal;
                contaAReceber.DocumentoEmMoedaEstrangeira.Calcula();
                contaAReceber.ValorPrincipal = contaAReceber.DocumentoEmMoedaEstrangeira.ValorPrincipalAoCambioInicial;
                contaAReceber.ValorDaVariacaoCambial = contaAReceber.DocumentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;
                contaAReceber.ValorTotalEmMoedaEstrangeira = parcela.Valor;
            }
            return contaAReceber;
        }
        /// <summary>
        /// Copies the listed fields into a new receivable; the cash-flow date is taken from the
        /// model's due date, and unlisted fields stay at their defaults.
        /// </summary>
        public ContaAReceber Cria(ContaAReceber modelo)
        {
            return new ContaAReceber
            {
                Tipo = modelo.Tipo,
                IdMoeda = modelo.IdMoeda,
                IdEmpresa = modelo.IdEmpresa,
                IdCliente = modelo.IdCliente,
                IdUnidadeDeNegocio = modelo.IdUnidadeDeNegocio,
                ValorPrincipal = modelo.ValorPrincipal,
                Observacoes = modelo.Observacoes,
                IdAnoAgricola = modelo.IdAnoAgricola,
                DataEmissao = modelo.DataEmissao,
                DataVencimento = modelo.DataVencimento,
                DataFluxoDeCaixa = modelo.DataVencimento,
                ValorDaVariacaoCambial = modelo.ValorDaVariacaoCambial,
                CodigoDoTipoDeDocumento = modelo.CodigoDoTipoDeDocumento
            };
        }
    }
}
