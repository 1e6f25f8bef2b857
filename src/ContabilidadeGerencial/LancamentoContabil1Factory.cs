/*
 * Builds double-entry accounting entries from farm, stock, financial and service documents. Each
 * entry is a LancamentoContabilBO made of Partida lines. Each method takes a source document plus
 * looked-up accounts and returns a new entry, or a list of entries. Most methods fill the header
 * (date, history text, company, agricultural year, origin tag and id, total value) and then add
 * debit and credit lines through AdicionaPartida. Where amounts are prorated with two-decimal
 * rounding, the rounded lines and the intended total go to AjustaDebitos or AjustaCreditos before
 * the opposite side is added. The class holds no state, so its methods can be called in any order.
 */
using Domain.ControleAgricola;
using Domain.entity;
using Domain.Estoques;
using Domain.bo;
using Domain.Financeiro;
using Infra.Type;
using Infra.TypeExtension;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using Infra.Service;
using static DataTransfer.DTO.BaixaDeContasAPagarContraAdiantamentoDTO;
using Infra;
using Newtonsoft.Json;
using static DataTransfer.DTO.LancamentoContabilDTO;
using static Domain.entity.NotaFiscalDeServicos;
using Domain.ContabilidadeGerencial;

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of calls, and every call builds new
    /// LancamentoContabilBO objects.
    /// </summary>
    public class LancamentoContabil1Factory
    {        
        /// <summary>
        /// Copies the model into a fresh entry and ties it to a payable. The date becomes the
        /// payable's issue date, the value its principal, and the origin id its Id. This overload
        /// adds no partidas; any lines come only from what Atualiza copies. DataEmissao must have a
        /// value, because .Value throws InvalidOperationException on a null Nullable.
        /// </summary>
        public LancamentoContabilBO Cria(LancamentoContabilDTO modelo, ContaAPagar contaAPagar)
        {
            var lancamentoContabilBO = new LancamentoContabilBO();
            lancamentoContabilBO.Atualiza(modelo);
            lancamentoContabilBO.TimeStamp = null;
            // The copied history goes through RemoveVencimento first. Then " VENCIMENTO " and the
            // payable's due date are appended in dd/MM/yyyy form, with '/' replaced by the current
            // culture's date separator.
            lancamentoContabilBO.Historico = new HistoricoContabilParser().RemoveVencimento(lancamentoContabilBO.Historico) + string.Format(" VENCIMENTO {0:dd/MM/yyyy}", contaAPagar.DataVencimento);
            lancamentoContabilBO.DataReferencia = contaAPagar.DataEmissao.Value;
            lancamentoContabilBO.IdOrigem = contaAPagar.Id;
            lancamentoContabilBO.Valor = contaAPagar.ValorPrincipal;
            return lancamentoContabilBO;
        }

        /// <summary>
        /// Same steps as the payable overload above, but it takes the due date, issue date, Id and
        /// principal from the receivable. DataEmissao must have a value here too.
        /// </summary>
        public LancamentoContabilBO Cria(LancamentoContabilDTO modelo, ContaAReceber contaAReceber)
        {            
            var lancamentoContabilBO = new LancamentoContabilBO();
            lancamentoContabilBO.Atualiza(modelo);
            lancamentoContabilBO.TimeStamp = null;
            lancamentoContabilBO.Historico = new HistoricoContabilParser().RemoveVencimento(lancamentoContabilBO.Historico) + string.Format(" VENCIMENTO {0:dd/MM/yyyy}", contaAReceber.DataVencimento);
            lancamentoContabilBO.DataReferencia = contaAReceber.DataEmissao.Value;
            lancamentoContabilBO.IdOrigem = contaAReceber.Id;
            lancamentoContabilBO.Valor = contaAReceber.ValorPrincipal;
            return lancamentoContabilBO;
        }

        /// <summary>
        /// Offsets advance billing of services against an invoiceable item. It debits idContaDebito
        /// for the customer in IdSacado and credits the item's revenue account in the item's
        /// business unit. The entry is dated DateTime.Today at call time, not at any date on the
        /// item.
        /// </summary>
        public LancamentoContabilBO Cria(
            FaturavelDTO faturavel, 
            int idAnoAgricola,
            int idContaDebito)
        {
            var lancamentoContabilBO = new LancamentoContabilBO()
            {
                DataReferencia = DateTime.Today,
                Historico = "COMPENSAÇÃO DE FATURAMENTO ANTECIPADO DE SERVIÇOS",
                IdAnoAgricola = idAnoAgricola,
                IdEmpresa = faturavel.IdEmpresa,
                IdOrigem = faturavel.Id,
                Origem = "Compensação Fat. Antecipado",
                Valor = faturavel.ValorTotal > faturavel.SaldoFaturamentoAntecipado ? faturavel.SaldoFaturamentoAntecipado : faturavel.ValorTotal
            };

            // Both lines take the header value just computed, so the single debit and the single
            // credit are always equal.
            var partidaDeDebito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = idContaDebito,
                ValorDebito = lancamentoContabilBO.Valor,
                IdClienteFornecedor = faturavel.IdSacado
            };

            lancamentoContabilBO.AdicionaPartida(partidaDeDebito);

            var partidaDeCredito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = faturavel.IdContaDeReceita,
                IdUnidadeDeNegocios = faturavel.IdUnidadeDeNegocio,
                ValorCredito = lancamentoContabilBO.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partidaDeCredito);

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Moves an amount from a source account onto service contracts. It credits the full amount
        /// on the rateio's cost centre and unit. It then adds one debit per contract on the same
        /// account, linked to the contract as "Contrato de serviços".
        /// </summary>
        public LancamentoContabilBO Cria(RateioPorContratoDTO rateio)
        {            
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                DataReferencia = DateTime.SpecifyKind(rateio.DataDeReferencia, DateTimeKind.Utc),
                Historico = "Rateio",
                IdAnoAgricola = rateio.IdAnoAgricola,
                IdEmpresa = rateio.IdEmpresa,
                IdOrigem = 0,
                Origem = "Rateio",
                Valor = rateio.ValorARatear
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdCentroDeCustos = rateio.IdCentroDeCustos,
                IdUnidadeDeNegocios = rateio.IdUnidadeDeNegocio,
                IdContaContabil = rateio.ContaDeOrigem.Id,
                ValorCredito = rateio.ValorARatear
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            // Contracts with a zero value are skipped, so no empty debit lines appear. No
            // balancing step follows. The debits add up to ValorARatear only when the contract
            // values passed in do.
            foreach (var contrato in rateio.Contratos.Where(c => c.Valor != 0))
            {
                partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = rateio.ContaDeOrigem.Id,
                    IdUnidadeDeNegocios = contrato.IdUnidadeDeNegocio,
                    IdVinculo = contrato.IdContrato,
                    TipoDeVinculo = "Contrato de serviços",
                    ValorDebito = contrato.Valor
                };

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Splits one origin line of a rateio across its destinations by percentage. The credit and
        /// every debit use the origin's account. A destination whose TipoDeDestino is 1 is booked
        /// as a cost centre; any other type is booked as a service-contract link.
        /// </summary>
        public LancamentoContabilBO Cria(RateioDTO rateio, RateioDTO.Origem origem)
        {            
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                DataReferencia = rateio.DataDeReferencia,
                Historico = "Rateio",
                IdAnoAgricola = rateio.IdAnoAgricola,
                IdEmpresa = rateio.IdEmpresa,
                IdOrigem = 0,
                Origem = "Rateio",
                Valor = origem.ValorARatear
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdCentroDeCustos = rateio.IdCentroDeCustos,
                IdUnidadeDeNegocios = rateio.IdUnidadeDeNegocio,
                IdContaContabil = origem.IdContaContabil,
                ValorCredito = origem.ValorARatear
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            foreach (var destino in rateio.Destinos)
            {
                partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = origem.IdContaContabil,
                    IdCentroDeCustos = destino.TipoDeDestino == 1 ? destino.IdDestino : (int?)null,
                    IdUnidadeDeNegocios = destino.IdUnidadeDeNegocio,
                    IdVinculo = destino.TipoDeDestino != 1 ? destino.IdDestino : (int?)null,
                    TipoDeVinculo = destino.TipoDeDestino == 1 ? null : "Contrato de serviços",
                    ValorDebito = decimal.Round(origem.ValorARatear * (destino.Percentagem / 100), 2)
                };

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            // The credit line's ValorDebito is null, and Sum over decimal? skips nulls, so this
            // totals only the destination debits.
            var somaDebitos = lancamentoContabilBO.Partidas.Sum(p => p.ValorDebito);

            var diferenca = origem.ValorARatear - somaDebitos;

            // Any cent left over from rounding goes onto the last line added, which is the last
            // destination when there is at least one. In the 200.01 example the difference is
            // 0.01, so the last debit becomes 100.01 and the debits match the credit.
            if (diferenca != 0)
            {
                var ultimaPartida = lancamentoContabilBO.Partidas.Last();
                ultimaPartida.ValorDebito = ultimaPartida.ValorDebito + diferenca;
            }

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Turns one financial transaction into an entry against a counter account. The
        /// counter-account line and the detail lines sit on opposite sides, chosen by Natureza. For
        /// "ENTRADA" the counter account is debited and each detail is credited; for "SAIDA" it is
        /// the reverse. Any other Natureza leaves every line with both values null.
        /// </summary>
        public LancamentoContabilBO Cria(LoteFinanceiroDTO.Lancamento lancamentoFinanceiro, int idEmpresa, int idContaContabilContraPartida)
        {
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                DataReferencia = DateTime.SpecifyKind(lancamentoFinanceiro.Data.Date, DateTimeKind.Utc),
                Historico = lancamentoFinanceiro.Descricao,
                IdAnoAgricola = lancamentoFinanceiro.IdAnoAgricola,
                IdEmpresa = idEmpresa,
                IdOrigem = lancamentoFinanceiro.Id,
                NumeroDocumento = lancamentoFinanceiro.NumeroDoDocumento,
                Origem = "MovimentacaoFinanceira",
                Valor = lancamentoFinanceiro.Valor
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = idContaContabilContraPartida,
                ValorCredito = lancamentoFinanceiro.Natureza == "SAIDA" ? lancamentoFinanceiro.Valor : (decimal?)null,
                ValorDebito = lancamentoFinanceiro.Natureza == "ENTRADA" ? lancamentoFinanceiro.Valor : (decimal?)null,
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            // Detail lines copy account, unit, cost centre and optional contract from
            // PartidasContabeis. The entry balances only when their values add up to the
            // transaction value, and that is not checked here.
            foreach (var partidaContabil in lancamentoFinanceiro.PartidasContabeis)
            {
                partida = new LancamentoContabilBO.Partida();
                partida.IdContaContabil = partidaContabil.IdContaContabil;
                partida.IdUnidadeDeNegocios = partidaContabil.IdUnidadeDeNegocios;
                partida.IdCentroDeCustos = partidaContabil.IdCentroDeCustos;
                partida.IdVinculo = partidaContabil.IdContrato;
                // The contract label is set only when a contract id is present, so IdVinculo and
                // TipoDeVinculo are null together.
                partida.TipoDeVinculo = !partidaContabil.IdContrato.HasValue ? null : "Contrato de serviços";
                partida.ValorCredito = lancamentoFinanceiro.Natureza == "ENTRADA" ? partidaContabil.Valor : (decimal?)null;
                partida.ValorDebito = lancamentoFinanceiro.Natureza == "SAIDA" ? partidaContabil.Valor : (decimal?)null;
                lancamentoContabilBO.AdicionaPartida(partida);
            }            

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Records processing of a raw material into products. The first "SAIDA" movement is
        /// credited to the raw material's group account, and every "ENTRADA" movement is debited to
        /// its own item's group account. At least one "SAIDA" movement must be present:
        /// FirstOrDefault then returns null, and reading its Historico throws
        /// NullReferenceException.
        /// </summary>
        public LancamentoContabilBO Cria(
            BeneficiamentoDTO beneficiamento,
            IEnumerable<MovimentoDeEstoqueDTO> movimentosDeEstoque,
            AnoAgricolaBO anoAgricola)
        {
            var movimentoDeSaida = movimentosDeEstoque.FirstOrDefault(m => m.Natureza == "SAIDA");
            // ToList materialises the entry movements once, so the loop below does not re-run the
            // filter over movimentosDeEstoque.
            var movimentosDeEntrada = movimentosDeEstoque.Where(m => m.Natureza == "ENTRADA").ToList();
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                IdOrigem = beneficiamento.Id,
                Origem = "Beneficiamento",
                DataReferencia = beneficiamento.Data,
                Historico = movimentoDeSaida.Historico,
                IdAnoAgricola = anoAgricola.Id,
                IdEmpresa = beneficiamento.LocalDeArmazenagemDaMateriaPrima.IdEmpresa,
                NumeroDocumento = string.Format("Beneficiamento {0}", beneficiamento.Id),
                Valor = movimentoDeSaida.Valor
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = beneficiamento.MateriaPrima.Grupo.IdContaContabil,
                ValorCredito = movimentoDeSaida.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            // No balancing step is done. The debits equal the credit only when the entry
            // movements' values add up to the exit movement's value.
            foreach(var movimentoDeEntrada in movimentosDeEntrada)
            {
                partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = movimentoDeEntrada.ItemDeEstoque.Grupo.IdContaContabil,
                    ValorDebito = movimentoDeEntrada.Valor
                };

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Books a service order. Each field (lavoura) gets one cost debit on idContaDebito in that
        /// field's cost centre and unit. The contract's supplier gets one credit for the whole
        /// order value. The order must list at least one field, because the company comes from the
        /// first field through First(), which throws on an empty list.
        /// </summary>
        public LancamentoContabilBO Cria(OrdemDeServicoBO ordem, int idContaDebito)
        {
            var lancamentoContabil = new LancamentoContabilBO
            {
                DataReferencia = ordem.DataDeEmissao,
                Historico = "SERVIÇOS DE " + ordem.Operacao.Nome + " - " + ordem.Cultura.Nome + " SAFRA " + ordem.AnoAgricola.AnoFormatado + " " + ordem.Safra,
                IdAnoAgricola = ordem.IdAnoAgricola,
                IdEmpresa = ordem.Lavouras.First().Lavoura.IdEmpresa,
                IdOrigem = ordem.Id,
                NumeroDocumento = string.Format("OS {0}", ordem.Id),
                Origem = "Ordem de serviço",
                Valor = decimal.Round(ordem.ValorPorHa.Value * ordem.AreaTotal, 2)
            };

            foreach (var lavoura in ordem.Lavouras)
            {
                var partida = new LancamentoContabilBO.Partida
                    {
                        IdCentroDeCustos = lavoura.Lavoura.IdCentroDeCusto,
                        IdContaContabil = idContaDebito,
                        IdUnidadeDeNegocios = lavoura.Lavoura.CentroDeCusto.IdUnidade,
                        ValorDebito = decimal.Round(ordem.ValorPorHa.Value * lavoura.Area, 2)
                    };

                lancamentoContabil.AdicionaPartida(partida);
            }
            
            // At this point Partidas holds only the field debits, so exactly those lines and the
            // order total are handed to AjustaDebitos. Calling it after the supplier credit is
            // added would pass that credit line as well.
            lancamentoContabil.AjustaDebitos(lancamentoContabil.Partidas.ToList(), lancamentoContabil.Valor.Value);

            var partidaDoFornecedor = new LancamentoContabilBO.Partida
            {
                IdContaContabil = ordem.ContratoDeServico.Fornecedor.IdContaFornecedor.Value,
                IdClienteFornecedor = ordem.ContratoDeServico.IdFornecedor,
                ValorCredito = lancamentoContabil.Valor
            };

            lancamentoContabil.AdicionaPartida(partidaDoFornecedor);

            return lancamentoContabil;
        }

        /// <summary>
        /// Books feed consumption for the movement value. It debits the stock group's
        /// IdCustoDespesa account in the consumption's cost centre and in the unit of the given
        /// cost centre. It credits the group's IdContaContabil account.
        /// </summary>
        public LancamentoContabilBO Cria(
            ConsumoDeRacaoDTO consumo, 
            MovimentoDeEstoqueBO movimentoDeEstoque,
            CentroDeCustoBO centroDeCusto)
        {
            var idContaContabilDebito = movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa;

            // Checked up front, so a group with no cost account gives a message naming the group
            // instead of an InvalidOperationException from .Value below.
            if(idContaContabilDebito == null)
            {
                throw new Exception("Conta de custo não definida para o grupo de estoque " + movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.Nome + "!");
            }

            var lancamentoContabilBO = new LancamentoContabilBO
            {
                IdOrigem = consumo.Id,
                Origem = "ConsumoDiarioDeRacao",
                DataReferencia = consumo.DataDeReferencia,
                Historico = "CONSUMO DE " + consumo.NomeDoItemDeEstoque + " EM " + consumo.NomeDoCentroDeCusto + " NESTA DATA",
                IdAnoAgricola = consumo.IdAnoAgricola,
                IdEmpresa = movimentoDeEstoque.LocalDeArmazenagem.IdEmpresa,
                NumeroDocumento = consumo.Id.ToString("###0"),
                Valor = movimentoDeEstoque.Valor
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                IdCentroDeCustos = consumo.IdCentroDeCusto,
                IdUnidadeDeNegocios = centroDeCusto.IdUnidade,
                ValorDebito = movimentoDeEstoque.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                ValorCredito = movimentoDeEstoque.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Rebuilds an entry from a stock movement that already carries its own partidas, then adds
        /// the counter-account line. Each partida's Natureza decides which value is set: "CREDITO"
        /// sets the credit and "DEBITO" sets the debit. Any other Natureza leaves both null.
        /// </summary>
        public LancamentoContabilBO Cria(MovimentoDeEstoque movimentoDeEstoque, IEnumerable<CentroDeCustoBO> centrosDeCustos)
        {
            // ToDictionary throws ArgumentException if two cost centres share an Id.
            var centroDeCustoPorId = centrosDeCustos.ToDictionary(c => c.Id);

            var lancamentoContabilBO = new LancamentoContabilBO
            {
                IdEmpresa = movimentoDeEstoque.IdEmpresa,
                IdAnoAgricola = movimentoDeEstoque.IdAnoAgricola,
                Valor = movimentoDeEstoque.Valor,
                NumeroDocumento = movimentoDeEstoque.NumeroDocumento,
                Origem = "MovimentoDeEstoque",
                IdOrigem = movimentoDeEstoque.Id,
                DataReferencia = movimentoDeEstoque.DataReferencia.Value,
                Historico = movimentoDeEstoque.Historico
            };

            foreach(var partidaContabil in movimentoDeEstoque.Partidas)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    Historico = partidaContabil.Historico,
                    Id = partidaContabil.Id,
                    IdCentroDeCustos = partidaContabil.IdCentroDeCusto,
                    IdUnidadeDeNegocios = partidaContabil.IdCentroDeCusto.HasValue && centroDeCustoPorId.ContainsKey(partidaContabil.IdCentroDeCusto.Value) ? centroDeCustoPorId[partidaContabil.IdCentroDeCusto.Value].IdUnidade : (int?)null,
                    IdClienteFornecedor = partidaContabil.IdClienteFornecedor,
                    IdContaContabil = partidaContabil.IdContaContabil,
                    IdLancamento = partidaContabil.IdLancamento,
                    IdVinculo = partidaContabil.IdVinculo,
                    IsPrevisao = partidaContabil.IsPrevisao,
                    Quantidade = partidaContabil.Quantidade,
                    TimeStamp = partidaContabil.TimeStamp,
                    TipoDeVinculo = partidaContabil.TipoDeVinculo,
                    ValorCredito = partidaContabil.Natureza == "CREDITO" ? partidaContabil.Valor : (decimal?)null,
                    ValorDebito = partidaContabil.Natureza == "DEBITO" ? partidaContabil.Valor : (decimal?)null
                };

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            // The counter-account line goes opposite the movement: a debit for "ENTRADA" and a
            // credit for "SAIDA". IdContaContabilContraPartida must have a value.
            // IdClienteFornecedor is set to 0 rather than left null.
            var partidaContraPartida = new LancamentoContabilBO.Partida();
            partidaContraPartida.IdContaContabil = movimentoDeEstoque.IdContaContabilContraPartida.Value;
            partidaContraPartida.IdClienteFornecedor = 0;
            partidaContraPartida.ValorDebito = movimentoDeEstoque.Natureza == "ENTRADA" ? movimentoDeEstoque.Valor : (decimal?)null;
            partidaContraPartida.ValorCredito = movimentoDeEstoque.Natureza == "SAIDA" ? movimentoDeEstoque.Valor : (decimal?)null;
            lancamentoContabilBO.AdicionaPartida(partidaContraPartida);

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Books grain from a field into stock under a romaneio, for the entry movement value. It
        /// credits the crop's IdContaCulturasEmFormacao account, which must be set, and debits the
        /// stock group's account. The company is the field's.
        /// </summary>
        public LancamentoContabilBO Cria(
            Romaneio romaneio, 
            MovimentoDeEstoqueDTO entrada,
            GrupoDeEstoqueBO grupo,
            Lavoura lavoura,
            CulturaBO cultura)
        {
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                DataReferencia = romaneio.DataDaSaida.Date,
                Historico = entrada.Historico,
                NumeroDocumento = "ORIGEM: NF " + romaneio.NumeroNotaFiscalOrigem + ", DESTINO: NF " + romaneio.NumeroNotaFiscalDestino,
                IdAnoAgricola = romaneio.IdAnoAgricola,
                IdEmpresa = lavoura.IdEmpresa,
                IdOrigem = romaneio.Id,
                Origem = "Romaneio",
                Valor = entrada.Valor
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = cultura.IdContaCulturasEmFormacao.Value,
                ValorCredito = entrada.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = grupo.IdContaContabil,
                ValorDebito = entrada.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Records a transfer between storage locations. It credits and debits the same stock group
        /// account for the exit value, so that account's net change is zero. The entry is flagged
        /// IsTransferenciaDeSaldo, which only this overload sets.
        /// </summary>
        public LancamentoContabilBO Cria(
            Romaneio romaneio, 
            MovimentoDeEstoqueDTO saida,
            GrupoDeEstoqueBO grupoDeEstoque,
            LocalDeArmazenagemBO localDeArmazenagem)
        {
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                DataReferencia = romaneio.DataDaSaida.Date,
                Historico = saida.Historico,
                NumeroDocumento = "ORIGEM: NF " + romaneio.NumeroNotaFiscalOrigem + ", DESTINO: NF " + romaneio.NumeroNotaFiscalDestino,
                IsTransferenciaDeSaldo = true,
                IdAnoAgricola = romaneio.IdAnoAgricola,
                IdEmpresa = localDeArmazenagem.IdEmpresa,
                IdOrigem = romaneio.Id,
                Origem = "Romaneio",
                Valor = saida.Valor
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = grupoDeEstoque.IdContaContabil,
                ValorCredito = saida.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = grupoDeEstoque.IdContaContabil,
                ValorDebito = saida.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Books a sale out of stock for the exit value. It credits the stock group account and
        /// debits the crop's IdContaCmv account, which must be set, in the storage location's
        /// business unit.
        /// </summary>
        public LancamentoContabilBO Cria(
            Romaneio romaneio, 
            MovimentoDeEstoqueDTO saida,
            GrupoDeEstoqueBO grupoDeEstoque,
            LocalDeArmazenagemBO localDeArmazenagem,
            CulturaBO cultura)
        {
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                DataReferencia = romaneio.DataDaSaida.Date,
                Historico = saida.Historico,
                NumeroDocumento = "ORIGEM: NF " + romaneio.NumeroNotaFiscalOrigem + ", DESTINO: NF " + romaneio.NumeroNotaFiscalDestino,
                IdAnoAgricola = romaneio.IdAnoAgricola,
                IdEmpresa = localDeArmazenagem.IdEmpresa,
                IdOrigem = romaneio.Id,
                Origem = "Romaneio",
                Valor = saida.Valor
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = grupoDeEstoque.IdContaContabil,
                ValorCredito = saida.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            partida = new LancamentoContabilBO.Partida
            {
                IdUnidadeDeNegocios = localDeArmazenagem.IdUnidadeDeNegocio,
                IdContaContabil = cultura.IdContaCmv.Value,
                ValorDebito = saida.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Books a shipment straight from a field, valued at the pauta price. It credits the crop's
        /// IdContaCulturasEmFormacao account and debits its IdContaCmv account in the field's unit,
        /// for weight times PrecoDePauta. Both crop accounts must be set.
        /// </summary>
        public LancamentoContabilBO Cria(Romaneio romaneio, ItemDeEstoqueBO itemDeEstoque, Lavoura lavoura, CulturaBO cultura)
        {
            decimal peso = 0;

            // Destination weights are used once a positive final destination weight exists;
            // otherwise the origin weights are used. On either side, DeduzirDescontos picks the
            // weight after discounts (PesoLiquidoFinal...) or the weight before them
            // (PesoLiquido...).
            if (romaneio.PesoLiquidoFinalDestino > 0)
                peso = decimal.Round(itemDeEstoque.DeduzirDescontos ? romaneio.PesoLiquidoFinalDestino : romaneio.PesoLiquidoDestino);
            else
                peso = decimal.Round(itemDeEstoque.DeduzirDescontos ? romaneio.PesoLiquidoFinalOrigem : romaneio.PesoLiquidoOrigem);
            
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                DataReferencia = romaneio.DataDaSaida.Date,
                Historico = (string.Format("EMBARQUE DE {0} Kg DE {1} DE {2} PARA {3} {4} (CUSTO R$ {5}/Kg)",
            		romaneio.PesoLiquidoFinalOrigem,
            		romaneio.NomeDoItemDeEstoque,
            		romaneio.CaptionDoLocalDeOrigem,
            		romaneio.NomeDoCliente,
            		romaneio.NomeDoLocalDeDestino,
            		romaneio.PrecoDePauta)).Truncate(150),
                NumeroDocumento = "ORIGEM: NF " + romaneio.NumeroNotaFiscalOrigem + ", DESTINO: NF " + romaneio.NumeroNotaFiscalDestino,
                IdAnoAgricola = romaneio.IdAnoAgricola,
                IdEmpresa = lavoura.IdEmpresa,
                IdOrigem = romaneio.Id,
                Origem = "Romaneio",
                Valor = decimal.Round(peso * romaneio.PrecoDePauta, 2)
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = cultura.IdContaCulturasEmFormacao.Value,
                ValorCredito = lancamentoContabilBO.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            partida = new LancamentoContabilBO.Partida
            {
                IdUnidadeDeNegocios = lavoura.IdUnidadeDeNegocio,
                IdContaContabil = cultura.IdContaCmv.Value,
                ValorDebito = lancamentoContabilBO.Valor
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Books freight for a romaneio. It credits the carrier's supplier account for the net
        /// freight, then adds one debit per entry in DebitosDoFrete with that entry's account, cost
        /// centre and unit. IdTransportadora and the carrier's IdContaFornecedor must both be set.
        /// </summary>
        public LancamentoContabilBO Cria(Romaneio romaneio, LocalDeArmazenagemBO localDeArmazenagem, ClienteFornecedorDTO transportadora)
        {
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                IdOrigem = romaneio.Id,
                Origem = "FreteDeGraos",
                DataReferencia = romaneio.DataDaSaida.Date,
                Historico = "CTRC " + romaneio.NumeroDoConhecimento + " DE " + romaneio.NomeDaTransportadora,
                IdAnoAgricola = romaneio.IdAnoAgricola,
                IdEmpresa = localDeArmazenagem != null ? localDeArmazenagem.IdEmpresa : romaneio.IdProdutor.Value,
                NumeroDocumento = romaneio.NumeroDoConhecimento,
                Valor = romaneio.ValorLiquidoFrete
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = romaneio.IdTransportadora.Value,
                IdContaContabil = transportadora.IdContaFornecedor.Value,
                ValorCredito = romaneio.ValorLiquidoFrete
            };

            lancamentoContabilBO.AdicionaPartida(partida);

            // The freight debits are copied as given. The entry balances only if they add up to
            // ValorLiquidoFrete.
            foreach (var debito in romaneio.DebitosDoFrete)
            {
                partida = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = debito.IdCentroDeCustos,
                    IdContaContabil = debito.IdContaContabil,
                    IdUnidadeDeNegocios = debito.IdUnidadeDeNegocios,
                    ValorDebito = debito.ValorDebito
                };

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            return lancamentoContabilBO;
        }        
        
        /// <summary>
        /// Books revenue from a service invoice. It debits the client for the net value, debits
        /// each retained tax to its retention account, and credits revenue accounts from the
        /// invoice's receitas. A client without IdContaCliente is rejected before anything is
        /// built.
        /// </summary>
        public LancamentoContabilBO CriaLancamentoDeReceita(NotaFiscalDeServicos nota, ClienteFornecedorDTO cliente, Dictionary<int, Imposto> impostos, Dictionary<int, ContaContabilBO> contasContabeis)
        {
            if (cliente.IdContaCliente == null)
            {
                throw new Exception("Cliente sem vinculação a conta contábil. Verificar cadastro!");
            }

            var lancamentoContabilBO = new LancamentoContabilBO()
            {
                DataReferencia = DateTime.SpecifyKind(nota.DataDeEmissao.Date, DateTimeKind.Utc),
                Historico = string.Format("SERVIÇOS PRESTADOS A {0} NF {1}", nota.NomeDoCliente, nota.NumeroDaNota),
                IdAnoAgricola = nota.IdAnoAgricola,
                IdEmpresa = nota.IdEmpresa,
                IdOrigem = nota.Id,
                NumeroDocumento = string.Format("NF {0}", nota.NumeroDaNota),
                Origem = "NotaFiscalDeServicosReceita",
                Valor = nota.ValorTotalBruto - nota.ValorDescontoCondicionado - nota.ValorDescontoIncondicionado
            };

            var partida = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = nota.IdCliente,
                IdContaContabil = cliente.IdContaCliente.Value,
                ValorDebito = nota.ValorTotalLiquido
            };
            
            lancamentoContabilBO.AdicionaPartida(partida);

            // Deleted taxes and taxes with nothing retained add no line. impostos must hold every
            // remaining IdImposto, because the indexer throws KeyNotFoundException otherwise.
            foreach(var imposto in nota.Impostos)
            {
                if (imposto.State == State.Deleted || imposto.ValorRetido == decimal.Zero)
                    continue;

                var impostoModelo = impostos[imposto.IdImposto];

                // A retained tax whose model has no retention account stops the whole entry, with
                // the tax named in the message.
                if (impostoModelo.IdContaContabilRetencao == null)
                {
                    throw new Exception("A conta para débito da retenção de " + imposto.NomeDoImposto + " não foi definida no cadastro de impostos!");
                }

                partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = impostoModelo.IdContaContabilRetencao.Value,
                    ValorDebito = imposto.ValorRetido
                };

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            foreach(var receita in nota.Receitas)
            {
                // A credit line already holding the same account, unit and contract is reused and
                // its value increased, so repeated combinations across receitas end up on one
                // credit.
                partida = lancamentoContabilBO.Partidas
                    .Where(p =>
                        p.ValorCredito.HasValue &&
                        p.IdContaContabil == receita.IdContaContabil &&
                        p.IdUnidadeDeNegocios == receita.IdUnidadeDeNegocio &&
                        p.IdVinculo == receita.IdContrato)
                    .FirstOrDefault();

                if (partida != null)
                {
                    partida.ValorCredito = partida.ValorCredito + receita.Valor;
                }
                else
                {
                    // The revenue account must be in contasContabeis; a missing key throws
                    // KeyNotFoundException.
                    var contaContabil = contasContabeis[receita.IdContaContabil];

                    partida = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = receita.IdContaContabil,
                        IdUnidadeDeNegocios = contaContabil.ExigeUnidadeDeNegocios ? receita.IdUnidadeDeNegocio : null,
                        IdClienteFornecedor = contaContabil.ExigeUnidadeDeNegocios ? 0 : nota.IdCliente,
                        ValorCredito = receita.Valor,
                        TipoDeVinculo = receita.IdContrato == null ? null : "Contrato de serviços",
                        IdVinculo = receita.IdContrato
                    };
                    
                    lancamentoContabilBO.AdicionaPartida(partida);
                }
            }
            
            return lancamentoContabilBO;
        }

        /// <summary>
        /// Books the taxes due on a service invoice. Each tax due is split over the invoice's
        /// receitas and debited to the tax's debit account, one line per account and unit. Then
        /// each tax is credited in full to its own credit account.
        /// </summary>
        public LancamentoContabilBO CriaLancamentoDeImpostos(NotaFiscalDeServicos nota, Dictionary<int, Imposto> impostos, Dictionary<int, ContaContabilBO> contasContabeis)
        {
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                DataReferencia = DateTime.SpecifyKind(nota.DataDeEmissao.Date, DateTimeKind.Utc),
                Historico = string.Format("IMPOSTOS SOBRE SERVIÇOS PRESTADOS A {0} NF {1}", nota.NomeDoCliente, nota.NumeroDaNota),
                IdAnoAgricola = nota.IdAnoAgricola,
                IdEmpresa = nota.IdEmpresa,
                IdOrigem = nota.Id,
                NumeroDocumento = string.Format("NF {0}", nota.NumeroDaNota),
                Origem = "NotaFiscalDeServicosImpostos",
                Valor = nota.Impostos.Where(imposto => imposto.State != State.Deleted).Select(imposto => imposto.ValorDevido).Sum()
            };
            
            foreach (var impostoDaNota in nota.Impostos)
            {
                if (impostoDaNota.State == State.Deleted || impostoDaNota.ValorDevido == decimal.Zero)
                    continue;

                // impostos must contain the tax, and contasContabeis its debit account; the
                // indexers throw KeyNotFoundException otherwise.
                var imposto = impostos[impostoDaNota.IdImposto];

                if (imposto.IdContaContabilDebito == null)
                {
                    throw new Exception("A conta para débito do imposto " + impostoDaNota.NomeDoImposto + " não foi definida no cadastro de impostos!");
                }

                var contaContabil = contasContabeis[imposto.IdContaContabilDebito.Value];
                
                foreach (var receita in nota.Receitas)
                {
                    // Each receita carries its share of the tax, in proportion to its value over
                    // the gross total, rounded to cents. E.g. a 30.00 tax over receitas of 600.00
                    // and 400.00, gross 1,000.00, gives 18.00 and 12.00. ValorTotalBruto must not
                    // be zero, because decimal division by zero throws DivideByZeroException.
                    var valorImposto = Math.Round(impostoDaNota.ValorDevido * (receita.Valor / nota.ValorTotalBruto), 2);

                    // Shares for the same debit account and unit are summed into one existing
                    // debit line instead of adding another.
                    var partida = lancamentoContabilBO.Partidas
                        .Where(p =>
                            p.ValorDebito != null &&
                            p.IdContaContabil == imposto.IdContaContabilDebito.Value &&
                            p.IdUnidadeDeNegocios == receita.IdUnidadeDeNegocio)
                        .FirstOrDefault();

                    if (partida != null)
                    {
                        partida.ValorDebito = partida.ValorDebito + valorImposto;
                    }
                    else
                    {
                        partida = new LancamentoContabilBO.Partida
                        {
                            IdContaContabil = imposto.IdContaContabilDebito.Value,
                            IdUnidadeDeNegocios = contaContabil.ExigeCentroDeCustos || contaContabil.ExigeUnidadeDeNegocios ? receita.IdUnidadeDeNegocio : null,
                            TipoDeVinculo = contaContabil.ExigeCentroDeCustos || contaContabil.ExigeUnidadeDeNegocios ? (receita.IdContrato == null ? null : "Contrato de serviços") : null,
                            IdVinculo = contaContabil.ExigeCentroDeCustos || contaContabil.ExigeUnidadeDeNegocios ? receita.IdContrato : null,
                            ValorDebito = valorImposto
                        };

                        lancamentoContabilBO.AdicionaPartida(partida);
                    }
                }
            }

            // Runs after every tax debit and before any credit, so Partidas holds only the debit
            // lines, which go to AjustaDebitos with the total due as target.
            lancamentoContabilBO.AjustaDebitos(lancamentoContabilBO.Partidas, lancamentoContabilBO.Valor.Value);

            // A second pass over the taxes for the credit side. It skips the same taxes as the
            // first pass, so both sides cover the same set.
            foreach(var impostoDaNota in nota.Impostos)
            {
                if (impostoDaNota.State == State.Deleted || impostoDaNota.ValorDevido == decimal.Zero)
                    continue;

                var imposto = impostos[impostoDaNota.IdImposto];

                if (imposto.IdContaContabilCredito == null)
                {
                    throw new Exception("A conta para crédito do imposto " + impostoDaNota.NomeDoImposto + " não foi definida no cadastro de impostos!");
                }

                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = imposto.IdContaContabilCredito.Value,
                    ValorCredito = impostoDaNota.ValorDevido
                };

                lancamentoContabilBO.AdicionaPartida(partida);
            }
            
            return lancamentoContabilBO;
        }

        /// <summary>
        /// Books the unrealised exchange variation still open on a payable. One side goes to an
        /// account from contasContabeis chosen by the sign of the amount. The other side goes, for
        /// the supplier, to the account of the principal credit in the payable's original entry.
        /// </summary>
        public LancamentoContabilBO CriaLancamentoDeVariacaoCambialARealizar(ContaAPagar contaAPagar, Dictionary<string, ContaContabilBO> contasContabeis)
        {
            // The open variation is the total minus the part already paid; e.g. 1,200.00 minus
            // 200.00 leaves 1,000.00.
            var valorVariacaoCambialAReceber = contaAPagar.ValorDaVariacaoCambial - contaAPagar.ValorDaVariacaoCambialPaga;

            ContaContabilBO contaContraPartida = null;

            // A positive amount uses the expenses key; zero or negative uses the revenue key. A
            // missing key throws before the lookup is tried.
            if (valorVariacaoCambialAReceber > 0)
            {
                if (!contasContabeis.ContainsKey("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL"))
                {
                    throw new Exception("Conta contábil de despesas de variação cambial a realizar não encontrada!");
                }

                contaContraPartida = contasContabeis["CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL"];
            }
            else
            {
                if (!contasContabeis.ContainsKey("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL"))
                {
                    throw new Exception("Conta contábil de receitas de variação cambial a realizar não encontrada!");
                }

                contaContraPartida = contasContabeis["CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL"];
            }

            var lancamentoContabilContaAPagar = contaAPagar.LancamentoContabil;

            // The principal line is the first credit equal to ValorPrincipal. If none matches, it
            // is the first line with the largest credit. The original entry must have at least one
            // credit line, because Max() throws InvalidOperationException on an empty sequence.
            var partidaCreditoDoValorPrincipal = lancamentoContabilContaAPagar.Partidas.Where(p => p.ValorCredito == contaAPagar.ValorPrincipal).FirstOrDefault();

            if (partidaCreditoDoValorPrincipal == null)
            {
                var maiorCredito = lancamentoContabilContaAPagar.Partidas.Where(p => p.ValorCredito.HasValue).Select(p => p.ValorCredito.Value).Max();
                partidaCreditoDoValorPrincipal = lancamentoContabilContaAPagar.Partidas.Where(p => p.ValorCredito == maiorCredito).FirstOrDefault();
            }

            if (partidaCreditoDoValorPrincipal == null)
            {
                throw new Exception("Crédito do valor principal não encontrado!");
            }

            var variacaoCambialAReceber = new LancamentoContabilBO()
            {
                DataReferencia = DateTime.Today,
                Historico = "VARIAÇÃO CAMBIAL A REALIZAR REF.CONTA A PAGAR A " + contaAPagar.NomeDoFornecedor + " " + contaAPagar.NumeroDocumento,
                IdAnoAgricola = contaAPagar.IdAnoAgricola,
                IdEmpresa = contaAPagar.IdEmpresa,
                IdOrigem = contaAPagar.Id,
                NumeroDocumento = contaAPagar.NumeroDocumento,
                Origem = "Variação cambial de conta a pagar",
                Valor = valorVariacaoCambialAReceber > 0 ? valorVariacaoCambialAReceber : -valorVariacaoCambialAReceber
            };

            // Signs decide the sides. A positive 1,000.00 debits the counter account and credits
            // the principal account. A negative -300.00 credits the counter account 300.00 and
            // debits the principal account 300.00. At exactly zero, both lines carry neither
            // value.
            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = contaContraPartida.Id,
                ValorCredito = valorVariacaoCambialAReceber < 0 ? -valorVariacaoCambialAReceber : (decimal?)null,
                ValorDebito = valorVariacaoCambialAReceber > 0 ? valorVariacaoCambialAReceber : (decimal?)null
            };

            variacaoCambialAReceber.AdicionaPartida(partida);

            partida = new LancamentoContabilBO.Partida
            {                
                IdClienteFornecedor = contaAPagar.IdFornecedor,
                IdContaContabil = partidaCreditoDoValorPrincipal.IdContaContabil,
                ValorCredito = valorVariacaoCambialAReceber > 0 ? valorVariacaoCambialAReceber : (decimal?)null,
                ValorDebito = valorVariacaoCambialAReceber < 0 ? -valorVariacaoCambialAReceber : (decimal?)null
            };

            variacaoCambialAReceber.AdicionaPartida(partida);
            
            return variacaoCambialAReceber;
        }

        /// <summary>
        /// The receivable counterpart of the payable method above, with the sides reversed. A
        /// positive ValorDaVariacaoCambialAReceber selects the revenue account, which is credited,
        /// while the principal account is debited for the client.
        /// </summary>
        public LancamentoContabilBO CriaLancamentoDeVariacaoCambialARealizar(ContaAReceber contaAReceber, Dictionary<string, ContaContabilBO> contasContabeis)
        {
            ContaContabilBO contaContraPartida = null;

            if (contaAReceber.ValorDaVariacaoCambialAReceber > 0)
            {
                if(!contasContabeis.ContainsKey("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL"))
                {
                    throw new Exception("Conta contábil de receita de variação cambial a realizar não encontrada!");
                }

                contaContraPartida = contasContabeis["CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL"];
            }
            else
            {
                if (!contasContabeis.ContainsKey("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL"))
                {
                    throw new Exception("Conta contábil de despesas de variação cambial a realizar não encontrada!");
                }

                contaContraPartida = contasContabeis["CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL"];
            }

            var lancamentoContabilContaAReceber = contaAReceber.LancamentoContabil;

            // Unlike the payable version, there is no fallback: the original entry must have a
            // debit exactly equal to ValorPrincipal.
            var partidaDebitoDoValorPrincipal = lancamentoContabilContaAReceber.Partidas.Where(p => p.ValorDebito == contaAReceber.ValorPrincipal).FirstOrDefault();

            if (partidaDebitoDoValorPrincipal == null)
            {
                throw new Exception("Débito do valor principal não encontrado!");
            }

            var variacaoCambialAReceber = new LancamentoContabilBO()
            {
                DataReferencia = DateTime.Today,
                Historico = "VARIAÇÃO CAMBIAL A REALIZAR REF.CONTA A RECEBER DE " + contaAReceber.NomeDoCliente + " " + contaAReceber.NumeroDocumento,
                IdAnoAgricola = contaAReceber.IdAnoAgricola,
                IdEmpresa = contaAReceber.IdEmpresa,
                IdOrigem = contaAReceber.Id,
                NumeroDocumento = contaAReceber.NumeroDocumento,
                Origem = "Variação cambial de conta a receber",
                Valor = contaAReceber.ValorDaVariacaoCambialAReceber > 0 ? contaAReceber.ValorDaVariacaoCambialAReceber : -contaAReceber.ValorDaVariacaoCambialAReceber
            };
            
            // E.g. 500.00 credits the revenue account and debits the client's principal account
            // 500.00. -80.00 debits the expenses account and credits the principal account 80.00.
            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = contaContraPartida.Id,
                ValorCredito = contaAReceber.ValorDaVariacaoCambialAReceber > 0 ? contaAReceber.ValorDaVariacaoCambialAReceber : (decimal?)null,
                ValorDebito = contaAReceber.ValorDaVariacaoCambialAReceber < 0 ? -contaAReceber.ValorDaVariacaoCambialAReceber : (decimal?)null
            };

            variacaoCambialAReceber.AdicionaPartida(partida);

            partida = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaAReceber.IdCliente,
                IdContaContabil = partidaDebitoDoValorPrincipal.IdContaContabil,
                ValorCredito = contaAReceber.ValorDaVariacaoCambialAReceber < 0 ? -contaAReceber.ValorDaVariacaoCambialAReceber : (decimal?)null,
                ValorDebito = contaAReceber.ValorDaVariacaoCambialAReceber > 0 ? contaAReceber.ValorDaVariacaoCambialAReceber : (decimal?)null
            };

            variacaoCambialAReceber.AdicionaPartida(partida);

            return variacaoCambialAReceber;
        }
        
        /// <summary>
        /// Builds one entry for a financial movement that pays one or more payables. For each
        /// payment, the principal is debited back across that payable's accounting provisions.
        /// Fines, interest, other additions and positive exchange variation are debited to their
        /// classifications, while discounts and negative variation are credited. The bank account
        /// is credited with the movement value, then the lines are consolidated and the header
        /// value recomputed.
        /// </summary>
        public LancamentoContabilBO CriaBaixaDeContasAPagar(
            MovimentacaoFinanceiraBO movimentacao,
            IEnumerable<ContaAPagar> titulosPagos, 
            IEnumerable<ProvisaoContabilDeContaAPagarDTO> provisoes,
            IEnumerable<CentroDeCustoBO> centrosDeCustos,
            PagamentoDeTitulosBO.ClassificacaoContabil classificacaoDesconto,
            PagamentoDeTitulosBO.ClassificacaoContabil classificacaoMulta,
            PagamentoDeTitulosBO.ClassificacaoContabil classificacaoJuros,
            PagamentoDeTitulosBO.ClassificacaoContabil classificacaoOutrosAcrescimos,
            PagamentoDeTitulosBO.ClassificacaoContabil classificacaoVariacaoCambial)
        {
            // All three maps are built before the loop. ToDictionary throws on duplicate ids,
            // while the lookup groups every provision under its payable.
            var titulosPorId = titulosPagos.ToDictionary(t => t.Id);

            var centrosDeCustosPorId = centrosDeCustos.ToDictionary(c => c.Id);

            var provisoesPorContaAPagar = provisoes.ToLookup(p => p.IdContaAPagar);

            var lancamentoContabilBO = new LancamentoContabilBO
            {
                DataReferencia = movimentacao.Data,
                Historico = movimentacao.Descricao,
                IdAnoAgricola = movimentacao.IdAnoAgricola,
                IdEmpresa = movimentacao.IdEmpresa,
                IdOrigem = movimentacao.Id,
                NumeroDocumento = movimentacao.NumeroDoDocumento,
                Origem = "MovimentacaoFinanceira"
            };

            foreach (var pagamento in movimentacao.PagamentosDeTitulos)
            {
                LancamentoContabilBO.Partida partida;

                // Every title paid in the movement must be among titulosPagos.
                if (!titulosPorId.ContainsKey(pagamento.IdContaAPagar))
                {
                    throw new Exception(String.Format("Título {0} não localizado!", pagamento.IdContaAPagar));
                }

                // A payable with a positive principal must have at least one provision. A payable
                // with zero or negative principal may have none; the lookup then yields an empty
                // list and a sum of 0.
                if(titulosPorId[pagamento.IdContaAPagar].ValorPrincipal > 0 && !provisoesPorContaAPagar.Contains(pagamento.IdContaAPagar))
                {
                    throw new Exception(String.Format("O título {0} não foi provisionado na contabilidade!", pagamento.IdContaAPagar));
                }

                var listaDeProvisoes = provisoesPorContaAPagar[pagamento.IdContaAPagar].ToList();

                var somaOriginalDasProvisoes = listaDeProvisoes.Sum(p => p.Valor);

                // The provisions must cover the principal paid now. Because of this check,
                // whenever pagamento.ValorPrincipal is above zero the sum is at least that amount,
                // so the division below never has a zero divisor.
                if (somaOriginalDasProvisoes < pagamento.ValorPrincipal)
                {
                    throw new Exception(String.Format("Valor provisionado na contabilidade para o título {0} é insuficiente!", pagamento.IdContaAPagar));
                }

                if (pagamento.ValorPrincipal > 0)
                {
                    var partidasRelativasValorPrincipal = new List<LancamentoContabilBO.Partida>();

                    foreach (var provisao in listaDeProvisoes)
                    {
                        partida = new LancamentoContabilBO.Partida
                        {
                            IdCentroDeCustos = provisao.IdCentroDeCusto,
                            IdClienteFornecedor = provisao.IdClienteFornecedor,
                            IdContaContabil = provisao.IdContaContabil,
                            IdUnidadeDeNegocios = provisao.IdUnidadeDeNegocio,
                            ValorDebito = decimal.Round(provisao.Valor / somaOriginalDasProvisoes * pagamento.ValorPrincipal, 2)
                        };

                        lancamentoContabilBO.AdicionaPartida(partida);

                        partidasRelativasValorPrincipal.Add(partida);
                    }

                    // Only this payment's principal lines go to AjustaDebitos, with its principal
                    // as the target. E.g. three provisions of 100.00 with 100.00 paid give 33.33
                    // three times, 99.99 against 100.00.
                    lancamentoContabilBO.AjustaDebitos(partidasRelativasValorPrincipal, pagamento.ValorPrincipal);
                }

                if (pagamento.ValorDaMulta != 0)
                {
                    partida = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = classificacaoMulta.IdConta,
                        IdCentroDeCustos = classificacaoMulta.IdCentroDeCusto,
                        ValorDebito = pagamento.ValorDaMulta
                    };

                    // The unit comes from the classification's cost centre when that centre is in
                    // centrosDeCustos; otherwise the classification's own IdUnidadeDeNegocio is
                    // used. The same rule applies to every charge line below.
                    partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustosPorId.ContainsKey(partida.IdCentroDeCustos.Value) ? classificacaoMulta.IdUnidadeDeNegocio : centrosDeCustosPorId[partida.IdCentroDeCustos.Value].IdUnidade;

                    lancamentoContabilBO.AdicionaPartida(partida);
                }

                if (pagamento.ValorDosJuros != 0)
                {
                    partida = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = classificacaoJuros.IdConta,
                        IdCentroDeCustos = classificacaoJuros.IdCentroDeCusto,
                        ValorDebito = pagamento.ValorDosJuros
                    };

                    partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustosPorId.ContainsKey(partida.IdCentroDeCustos.Value) ? classificacaoJuros.IdUnidadeDeNegocio : centrosDeCustosPorId[partida.IdCentroDeCustos.Value].IdUnidade;

                    lancamentoContabilBO.AdicionaPartida(partida);
                }

                if (pagamento.ValorDeOutrosAcrescimos != 0)
                {
                    partida = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = classificacaoOutrosAcrescimos.IdConta,
                        IdCentroDeCustos = classificacaoOutrosAcrescimos.IdCentroDeCusto,
                        ValorDebito = pagamento.ValorDeOutrosAcrescimos
                    };

                    partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustosPorId.ContainsKey(partida.IdCentroDeCustos.Value) ? classificacaoOutrosAcrescimos.IdUnidadeDeNegocio : centrosDeCustosPorId[partida.IdCentroDeCustos.Value].IdUnidade;

                    lancamentoContabilBO.AdicionaPartida(partida);
                }

                // A positive variation is a debit here. A negative one is handled after the
                // discounts as a credit of its absolute value. Zero adds no line.
                if (pagamento.ValorDaVariacaoCambial > 0)
                {
                    partida = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = classificacaoVariacaoCambial.IdConta,
                        IdCentroDeCustos = classificacaoVariacaoCambial.IdCentroDeCusto,
                        ValorDebito = pagamento.ValorDaVariacaoCambial
                    };

                    partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustosPorId.ContainsKey(partida.IdCentroDeCustos.Value) ? classificacaoVariacaoCambial.IdUnidadeDeNegocio : centrosDeCustosPorId[partida.IdCentroDeCustos.Value].IdUnidade;

                    lancamentoContabilBO.AdicionaPartida(partida);
                }

                // Discounts go on the credit side, opposite the principal and charge debits.
                if (pagamento.ValorDosDescontos != 0)
                {
                    partida = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = classificacaoDesconto.IdConta,
                        IdCentroDeCustos = classificacaoDesconto.IdCentroDeCusto,
                        ValorCredito = pagamento.ValorDosDescontos
                    };

                    partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustosPorId.ContainsKey(partida.IdCentroDeCustos.Value) ? classificacaoDesconto.IdUnidadeDeNegocio : centrosDeCustosPorId[partida.IdCentroDeCustos.Value].IdUnidade;

                    lancamentoContabilBO.AdicionaPartida(partida);
                }

                if (pagamento.ValorDaVariacaoCambial < 0)
                {
                    partida = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = classificacaoVariacaoCambial.IdConta,
                        IdCentroDeCustos = classificacaoVariacaoCambial.IdCentroDeCusto,
                        ValorCredito = -pagamento.ValorDaVariacaoCambial
                    };

                    partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustosPorId.ContainsKey(partida.IdCentroDeCustos.Value) ? classificacaoVariacaoCambial.IdUnidadeDeNegocio : centrosDeCustosPorId[partida.IdCentroDeCustos.Value].IdUnidade;

                    lancamentoContabilBO.AdicionaPartida(partida);
                }
            }

            // The bank line uses the current account's ledger account, which must be set. A zero
            // or negative movement value adds no bank line. E.g. principal 1,000.00, interest
            // 20.00 and discount 5.00 balance against a 1,015.00 movement.
            if (movimentacao.Valor > 0)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = movimentacao.ContaCorrente.IdContaContabil.Value,
                    ValorCredito = movimentacao.Valor
                };

                lancamentoContabilBO.AdicionaPartida(partida);
            }
            
            // Valor is taken after ConsolidaPartidas, so it reflects the consolidated debit lines.
            // Every debit must carry a value, because .Value throws on null.
            lancamentoContabilBO.ConsolidaPartidas();
            lancamentoContabilBO.Valor = lancamentoContabilBO.Debitos.Sum(d => d.ValorDebito.Value);

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Releases part of an interest provision. Each credit line of the provision becomes a
        /// debit proportional to its share of the provision's value. The account of the provision's
        /// first debit line is credited with the whole amount released.
        /// </summary>
        public LancamentoContabilBO CriaBaixaDeProvisaoDeJuros(
            DataTransfer.DTO.BaixaDeContasAPagarContraAdiantamentoDTO.Baixa baixa,
            LancamentoContabilBO provisaoABaixar,
            DateTime dataDaBaixa,
            int idEmpresa)
        {
            var lancamentoContabilBO = new LancamentoContabilBO()
            {
                DataReferencia = dataDaBaixa,
                Historico = String.Format("BAIXA DE JUROS PROVISIONADOS TÍTULO {0} DE {1}", baixa.IdContaAPagar, baixa.NomeDoFornecedor),
                IdAnoAgricola = baixa.IdAnoAgricola,
                IdEmpresa = idEmpresa,
                IdOrigem = baixa.IdContaAPagar,
                NumeroDocumento = baixa.NumeroDocumento,
                Origem = "BaixaDeProvisaoDeJuros",
                Valor = baixa.ValorBaixaProvisaoJuros
            };

            // Debit lines of the provision are skipped here; only its credits are turned into
            // debits.
            foreach (var partidaProvisionada in provisaoABaixar.Partidas)
            {
                if(partidaProvisionada.ValorCredito == null)
                {
                    continue;
                }

                var partida = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = partidaProvisionada.IdCentroDeCustos,
                    IdClienteFornecedor = partidaProvisionada.IdClienteFornecedor == null ? 0 : partidaProvisionada.IdClienteFornecedor.Value,
                    IdContaContabil = partidaProvisionada.IdContaContabil,
                    IdUnidadeDeNegocios = partidaProvisionada.IdUnidadeDeNegocios,
                    Quantidade = partidaProvisionada.Quantidade,
                    ValorDebito = decimal.Round(partidaProvisionada.ValorCredito.Value / provisaoABaixar.Valor.Value * baixa.ValorBaixaProvisaoJuros, 2)
                };

                lancamentoContabilBO.AdicionaPartida(partida);                
            }

            // The provision must have a debit line, since its account receives the credit. Only
            // the first one found is used.
            var partidaDeDebito = provisaoABaixar.Partidas
                .Where(partida => partida.ValorDebito != null)
                .FirstOrDefault();

            if (partidaDeDebito == null)
            {
                throw new Exception(String.Format("O débito contábil da provisão de juros do título {0} não foi encontrado!", baixa.IdContaAPagar));
            }

            var partidaDeCredito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = partidaDeDebito.IdContaContabil,
                ValorCredito = baixa.ValorBaixaProvisaoJuros
            };

            lancamentoContabilBO.AdicionaPartida(partidaDeCredito);

            return lancamentoContabilBO;
        }

        /// <summary>
        /// Settles a payable against a supplier advance: the provisioned principal and charges are
        /// debited, and the advance account is credited for the amount paid from the advance.
        /// </summary>
        public LancamentoContabilBO CriaBaixaDeAdiantamentoAFornecedor(
            BaixaDeContasAPagarContraAdiantamentoDTO formulario,
            BaixaDeContasAPagarContraAdiantamentoDTO.Baixa baixa,
            Adiantamento adiantamento,
            IEnumerable<ProvisaoContabilDeContaAPagarDTO> provisoesContabeis,
            Dictionary<int, CentroDeCusto> centrosDeCustos,
            int idAnoAgricola)
        {
            // Provisions are required, and their total must cover the principal being settled.
            if (!provisoesContabeis.Any())
            {
                throw new Exception("Títulos não provisionados na contabilidade!");
            }

            var somaOriginalDasProvisoes = provisoesContabeis.Sum(p => p.Valor);
            
            if (baixa.ValorPrincipal > somaOriginalDasProvisoes)
            {
                throw new Exception("Provisão contábil insuficiente!");
            }

            var lancamentoContabilBO = new LancamentoContabilBO()
            {
                DataReferencia = adiantamento.Data,
                Historico = adiantamento.Historico,
                IdAnoAgricola = idAnoAgricola,
                IdEmpresa = formulario.IdEmpresa,
                IdOrigem = adiantamento.Id,
                NumeroDocumento = adiantamento.NumeroDocumento,
                Origem = "Adiantamento",
                Valor = baixa.ValorParaPagamento + baixa.ValorDosDescontos + (baixa.ValorDaVariacaoCambial < 0 ? -baixa.ValorDaVariacaoCambial : 0)
            };

            foreach (var provisao in provisoesContabeis)
            {
                // Uses the same proportional split as CriaBaixaDeContasAPagar, but shares that
                // round to 0.00 add no line. Unlike that method, every line here is booked to the
                // supplier, with no cost centre or unit.
                var valorDaParcela = decimal.Round(provisao.Valor / somaOriginalDasProvisoes * baixa.ValorPrincipal, 2);

                if (valorDaParcela == 0)
                    continue;

                var partida = new LancamentoContabilBO.Partida
                {
                    IdClienteFornecedor = baixa.IdFornecedor,
                    IdContaContabil = provisao.IdContaContabil,
                    ValorDebito = valorDaParcela
                };

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            // Runs before any charge line exists, so Partidas holds only the principal debits,
            // which are adjusted toward baixa.ValorPrincipal.
            lancamentoContabilBO.AjustaDebitos(lancamentoContabilBO.Partidas, baixa.ValorPrincipal);

            if (baixa.ValorDaMulta != 0)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = formulario.ClassificacaoMulta.IdConta,
                    IdCentroDeCustos = formulario.ClassificacaoMulta.IdCentroDeCusto,
                    ValorDebito = baixa.ValorDaMulta
                };

                // Unit resolution works as in CriaBaixaDeContasAPagar, here through a dictionary
                // of CentroDeCusto keyed by id.
                partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustos.ContainsKey(partida.IdCentroDeCustos.Value) ? formulario.ClassificacaoMulta.IdUnidadeDeNegocio : centrosDeCustos[partida.IdCentroDeCustos.Value].IdUnidade;

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            if (baixa.ValorDosJuros != 0)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = formulario.ClassificacaoJuros.IdConta,
                    IdCentroDeCustos = formulario.ClassificacaoJuros.IdCentroDeCusto,
                    ValorDebito = baixa.ValorDosJuros
                };

                partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustos.ContainsKey(partida.IdCentroDeCustos.Value) ? formulario.ClassificacaoJuros.IdUnidadeDeNegocio : centrosDeCustos[partida.IdCentroDeCustos.Value].IdUnidade;

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            if (baixa.ValorDeOutrosAcrescimos != 0)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = formulario.ClassificacaoOutrosAcrescimos.IdConta,
                    IdCentroDeCustos = formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto,
                    ValorDebito = baixa.ValorDeOutrosAcrescimos
                };

                partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustos.ContainsKey(partida.IdCentroDeCustos.Value) ? formulario.ClassificacaoOutrosAcrescimos.IdUnidadeDeNegocio : centrosDeCustos[partida.IdCentroDeCustos.Value].IdUnidade;

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            if (baixa.ValorDaVariacaoCambial > 0)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = formulario.ClassificacaoVariacaoCambial.IdConta,
                    IdCentroDeCustos = formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto,
                    ValorDebito = baixa.ValorDaVariacaoCambial
                };

                partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustos.ContainsKey(partida.IdCentroDeCustos.Value) ? formulario.ClassificacaoVariacaoCambial.IdUnidadeDeNegocio : centrosDeCustos[partida.IdCentroDeCustos.Value].IdUnidade;

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            // The advance account is credited, for the supplier, with the amount paid out of the
            // advance.
            var partidaAdiantamento = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = baixa.IdFornecedor,
                IdContaContabil = formulario.IdContaContabilVinculadaAosAdiantamentos,
                ValorCredito = baixa.ValorParaPagamento
            };
            
            lancamentoContabilBO.AdicionaPartida(partidaAdiantamento);

            if (baixa.ValorDosDescontos != 0)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = formulario.ClassificacaoDesconto.IdConta,
                    IdCentroDeCustos = formulario.ClassificacaoDesconto.IdCentroDeCusto,
                    ValorCredito = baixa.ValorDosDescontos
                };

                partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustos.ContainsKey(partida.IdCentroDeCustos.Value) ? formulario.ClassificacaoDesconto.IdUnidadeDeNegocio : centrosDeCustos[partida.IdCentroDeCustos.Value].IdUnidade;

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            if (baixa.ValorDaVariacaoCambial < 0)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = formulario.ClassificacaoVariacaoCambial.IdConta,
                    IdCentroDeCustos = formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto,
                    ValorCredito = -baixa.ValorDaVariacaoCambial
                };

                partida.IdUnidadeDeNegocios = !partida.IdCentroDeCustos.HasValue || !centrosDeCustos.ContainsKey(partida.IdCentroDeCustos.Value) ? formulario.ClassificacaoVariacaoCambial.IdUnidadeDeNegocio : centrosDeCustos[partida.IdCentroDeCustos.Value].IdUnidade;

                lancamentoContabilBO.AdicionaPartida(partida);
            }

            // Unlike CriaBaixaDeContasAPagar, Valor is not recomputed after consolidation; it
            // stays the credit-side total set above.
            lancamentoContabilBO.ConsolidaPartidas();

            return lancamentoContabilBO;
        }
        
        /// <summary>
        /// Builds one entry per withdrawn material of a requisition. The material's debit account
        /// is debited, either in the requisition's own cost centre or split over its fields by
        /// area. The stock group account is credited with the movement value.
        /// </summary>
        public List<LancamentoContabilBO> Cria(
            RetiradaDeMaterialDTO retirada,
            RequisicaoDeMaterialDTO requisicao,
            LocalDeArmazenagemBO localDeArmazenagem,
            IEnumerable<MovimentoDeEstoqueDTO> movimentosDeEstoque,
            IEnumerable<ItemDeEstoqueDTO> itensDeEstoque,
            IEnumerable<GrupoDeEstoqueDTO> gruposDeEstoque)
        {
            var lancamentosContabeis = new List<LancamentoContabilBO>();

            // Stock movements are keyed by item, so one movement per item is expected; duplicates
            // make ToDictionary throw ArgumentException.
            var movimentoDeEstoquePorIdDoItem = movimentosDeEstoque.ToDictionary(m => m.IdItem);

            var itensDeEstoquePorId = itensDeEstoque.ToDictionary(i => i.Id);

            var gruposDeEstoquePorId = gruposDeEstoque.ToDictionary(g => g.Id);
            
            // Each material needs its movement, its item record and its group, and the group needs
            // IdCustoDespesa. A missing one throws with the material or group name, and no list is
            // returned.
            foreach (var movimento in retirada.Movimentos)
            {
                if (!movimentoDeEstoquePorIdDoItem.ContainsKey(movimento.IdItem))
                {
                    throw new Exception("Movimento de estoque do material " + movimento.NomeDoItem + " não encontrado!");
                }

                var movimentoDeEstoque = movimentoDeEstoquePorIdDoItem[movimento.IdItem];

                if (!itensDeEstoquePorId.ContainsKey(movimento.IdItem))
                {
                    throw new Exception("Material " + movimento.NomeDoItem + " não encontrado!");
                }

                var item = itensDeEstoquePorId[movimento.IdItem];

                if (!gruposDeEstoquePorId.ContainsKey(item.IdGrupo))
                {
                    throw new Exception("Grupo de estoque do material " + movimento.NomeDoItem + " não encontrado!");
                }

                var grupo = gruposDeEstoquePorId[item.IdGrupo];

                // IdCustoDespesa is only checked here; the debit lines below use
                // movimento.IdContaDebito.
                if (grupo.IdCustoDespesa == null)
                {
                    throw new Exception("Conta de custos não definida para o grupo de estoque " + grupo.Nome + "!");
                }

                var lancamentoContabilBO = new LancamentoContabilBO
                {
                    IdOrigem = movimentoDeEstoque.Id,
                    Origem = "MovimentoDeEstoque",
                    DataReferencia = retirada.Data,
                    Historico = String.Format("RETIRADA DE {0:#,##0.####} {1} DE {2} CFME REQUISIÇÃO NR. {3}", movimento.Quantidade, movimento.NomeDaUnidade, movimento.NomeDoItem, retirada.IdRequisicaoDeMaterial),
                    IdAnoAgricola = requisicao.IdAnoAgricola,
                    IdEmpresa = localDeArmazenagem.IdEmpresa,
                    NumeroDocumento = retirada.IdRequisicaoDeMaterial.ToString("#,000"),
                    Valor = movimentoDeEstoque.Valor
                };

                // The entry joins the result list before its lines are added. It is the same
                // object, so the lines added below appear in the returned list.
                lancamentosContabeis.Add(lancamentoContabilBO);

                // A requisition with its own cost centre takes the whole value in one debit;
                // otherwise the value is split over the requisition's fields.
                if (requisicao.IdCentroDeCusto.HasValue)
                {
                    var linha = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = movimento.IdContaDebito,
                        IdCentroDeCustos = requisicao.IdCentroDeCusto,
                        IdUnidadeDeNegocios = requisicao.IdUnidadeDeNegocio,
                        ValorDebito = movimentoDeEstoque.Valor
                    };

                    lancamentoContabilBO.AdicionaPartida(linha);
                }
                else
                {
                    var totalArea = requisicao.Lavouras.Sum(l => l.Area);

                    // A zero total area is rejected before any division by it.
                    if (totalArea == 0)
                    {
                        throw new Exception("Área total das lavouras igual a zero!");
                    }

                    foreach (var lavoura in requisicao.Lavouras)
                    {
                        // Each field's share is its area over the total. E.g. fields of 30 and 70
                        // ha with a movement of 1,000.00 and 10 units give 300.00 and 3.00, then
                        // 700.00 and 7.00.
                        var fator = lavoura.Area / totalArea;

                        var linha = new LancamentoContabilBO.Partida
                        {
                            IdContaContabil = movimento.IdContaDebito,
                            IdCentroDeCustos = lavoura.IdCentroDeCusto,
                            IdUnidadeDeNegocios = lavoura.IdUnidadeDeNegocio,
                            Quantidade = decimal.Round(movimentoDeEstoque.Quantidade * fator, 2),
                            ValorDebito = decimal.Round(movimentoDeEstoque.Valor * fator, 2)
                        };

                        lancamentoContabilBO.AdicionaPartida(linha);
                    }

                    // Partidas holds only the field debits at this point, and they go to
                    // AjustaDebitos against the movement value. E.g. three fields of equal area on
                    // 100.00 give 33.33 each, 99.99 in all.
                    lancamentoContabilBO.AjustaDebitos(lancamentoContabilBO.Partidas.ToList(), lancamentoContabilBO.Valor.Value);
                }

                var linhaDeCredito = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = grupo.IdContaContabil,
                    ValorCredito = movimentoDeEstoque.Valor
                };

                lancamentoContabilBO.AdicionaPartida(linhaDeCredito);
            }

            return lancamentosContabeis;
        }

        /// <summary>
        /// Mirrors the withdrawal method for returns, with the same checks and the same split by
        /// area. Here the cost side is credited and the stock group account is debited, with
        /// AjustaCreditos used in place of AjustaDebitos.
        /// </summary>
        public List<LancamentoContabilBO> Cria(
            DevolucaoDeMaterialDTO devolucao,
            RequisicaoDeMaterialDTO requisicao,
            LocalDeArmazenagemBO localDeArmazenagem,
            IEnumerable<MovimentoDeEstoqueDTO> movimentosDeEstoque,
            IEnumerable<ItemDeEstoqueDTO> itensDeEstoque,
            IEnumerable<GrupoDeEstoqueDTO> gruposDeEstoque)
        {
            var lancamentosContabeis = new List<LancamentoContabilBO>();

            var movimentoDeEstoquePorIdDoItem = movimentosDeEstoque.ToDictionary(m => m.IdItem);

            var itensDeEstoquePorId = itensDeEstoque.ToDictionary(i => i.Id);

            var gruposDeEstoquePorId = gruposDeEstoque.ToDictionary(g => g.Id);

            foreach (var movimento in devolucao.Movimentos)
            {
                if (!movimentoDeEstoquePorIdDoItem.ContainsKey(movimento.IdItem))
                {
                    throw new Exception("Movimento de estoque do material " + movimento.NomeDoItem + " não encontrado!");
                }

                var movimentoDeEstoque = movimentoDeEstoquePorIdDoItem[movimento.IdItem];

                if (!itensDeEstoquePorId.ContainsKey(movimento.IdItem))
                {
                    throw new Exception("Material " + movimento.NomeDoItem + " não encontrado!");
                }

                var item = itensDeEstoquePorId[movimento.IdItem];

                if (!gruposDeEstoquePorId.ContainsKey(item.IdGrupo))
                {
                    throw new Exception("Grupo de estoque do material " + movimento.NomeDoItem + " não encontrado!");
                }

                var grupo = gruposDeEstoquePorId[item.IdGrupo];

                if (grupo.IdCustoDespesa == null)
                {
                    throw new Exception("Conta de custos não definida para o grupo de estoque " + grupo.Nome + "!");
                }

                var lancamentoContabilBO = new LancamentoContabilBO
                {
                    IdOrigem = movimentoDeEstoque.Id,
                    Origem = "MovimentoDeEstoque",
                    DataReferencia = devolucao.Data,
                    Historico = String.Format("DEVOLUÇÃO DE {0:#,##0.####} {1} DE {2} CFME REQUISIÇÃO NR. {3}", movimento.Quantidade, movimento.NomeDaUnidade, movimento.NomeDoItem, devolucao.IdRequisicaoDeMaterial),
                    IdAnoAgricola = requisicao.IdAnoAgricola,
                    IdEmpresa = localDeArmazenagem.IdEmpresa,
                    NumeroDocumento = devolucao.IdRequisicaoDeMaterial.ToString("#,000"),
                    Valor = movimentoDeEstoque.Valor
                };

                lancamentosContabeis.Add(lancamentoContabilBO);

                if (requisicao.IdCentroDeCusto.HasValue)
                {
                    var linha = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = movimento.IdContaDebito,
                        IdCentroDeCustos = requisicao.IdCentroDeCusto,
                        IdUnidadeDeNegocios = requisicao.IdUnidadeDeNegocio,
                        ValorCredito = movimentoDeEstoque.Valor
                    };

                    lancamentoContabilBO.AdicionaPartida(linha);
                }
                else
                {
                    var totalArea = requisicao.Lavouras.Sum(l => l.Area);

                    if (totalArea == 0)
                    {
                        throw new Exception("Área total das lavouras igual a zero!");
                    }

                    foreach (var lavoura in requisicao.Lavouras)
                    {
                        var fator = lavoura.Area / totalArea;

                        var linha = new LancamentoContabilBO.Partida
                        {
                            IdContaContabil = movimento.IdContaDebito,
                            IdCentroDeCustos = lavoura.IdCentroDeCusto,
                            IdUnidadeDeNegocios = lavoura.IdUnidadeDeNegocio,
                            Quantidade = decimal.Round(movimentoDeEstoque.Quantidade * fator, 2),
                            ValorCredito = decimal.Round(movimentoDeEstoque.Valor * fator, 2)
                        };

                        lancamentoContabilBO.AdicionaPartida(linha);
                    }

                    // Only the field credits exist at this point, so they alone go to
                    // AjustaCreditos, with the movement value as target.
                    lancamentoContabilBO.AjustaCreditos(lancamentoContabilBO.Partidas.ToList(), lancamentoContabilBO.Valor.Value);
                }

                var linhaDeDebito = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = grupo.IdContaContabil,
                    ValorDebito = movimentoDeEstoque.Valor
                };

                lancamentoContabilBO.AdicionaPartida(linhaDeDebito);
            }

            return lancamentosContabeis;
        }

        /// <summary>
        /// Builds one entry per company from an input application sheet. Each company gets one
        /// credit per stock account, accumulated over its applications, and one cost debit per
        /// application in that application's cost centre and unit.
        /// </summary>
        public List<LancamentoContabilBO> Cria(FichaDeAplicacaoDeInsumosDTO ficha)
        {
            var lancamentosPorEmpresa = new Dictionary<int, LancamentoContabilBO>();

            foreach (var aplicacao in ficha.Aplicacoes)
            {
                LancamentoContabilBO lancamentoContabilBO;

                // The first application of a company creates its entry with Valor 0; later
                // applications of that company reuse the same entry.
                if (lancamentosPorEmpresa.ContainsKey(aplicacao.IdEmpresa))
                {
                    lancamentoContabilBO = lancamentosPorEmpresa[aplicacao.IdEmpresa];
                }
                else
                {
                    lancamentoContabilBO = new LancamentoContabilBO
                    {
                        DataReferencia = DateTime.SpecifyKind(ficha.DataDaAplicacao, DateTimeKind.Utc),
                        Historico = String.Format("APLICAÇÃO DE INSUMOS EM LAVOURAS CONFORME FICHA DE APLICAÇÃO NÚMERO {0}", ficha.Id),
                        IdAnoAgricola = ficha.IdAnoAgricola,
                        IdEmpresa = aplicacao.IdEmpresa,
                        IdOrigem = ficha.Id,
                        NumeroDocumento = String.Format("Ficha {0}", ficha.Id),
                        Origem = "FichaDeAplicacaoDeInsumos",
                        Valor = 0
                    };

                    lancamentosPorEmpresa.Add(aplicacao.IdEmpresa, lancamentoContabilBO);
                }

                // Applications on the same stock account share one credit line. E.g. 400.00 and
                // 600.00 from the same account give one 1,000.00 credit, two debits, and a header
                // value of 1,000.00.
                var linha = lancamentoContabilBO.Partidas.FirstOrDefault(p => p.IdContaContabil == aplicacao.IdContaContabilEstoque && p.ValorCredito.HasValue);

                if (linha == null)
                {
                    linha = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = aplicacao.IdContaContabilEstoque,
                        ValorCredito = 0
                    };
                    
                    lancamentoContabilBO.AdicionaPartida(linha);
                }
                
                linha.ValorCredito = linha.ValorCredito + aplicacao.Valor;
                lancamentoContabilBO.Valor = lancamentoContabilBO.Valor + aplicacao.Valor;

                // Checked after the credit has already been increased. The exception aborts the
                // whole call, so no partly built entry is returned.
                if (aplicacao.IdContaContabilCusto == null)
                {
                    throw new Exception("Para realizar esta operação é necessário definir a conta de custos no cadastro do grupo de estoque");
                }

                var linhaDeCusto = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = aplicacao.IdCentroDeCusto,
                    IdUnidadeDeNegocios = aplicacao.IdUnidadeDeNegocio,
                    IdContaContabil = aplicacao.IdContaContabilCusto.Value,
                    Quantidade = aplicacao.QuantidadeTotal,
                    ValorDebito = aplicacao.Valor
                };

                lancamentoContabilBO.AdicionaPartida(linhaDeCusto);
            }

            // Dictionary enumeration order is not specified, so the order of the returned entries
            // should not be relied on.
            return lancamentosPorEmpresa.Values.ToList();
        }

        /// <summary>
        /// A batch version of CriaBaixaDeProvisaoDeJuros for a financial movement. It builds one
        /// entry per paid title with a non-zero interest release, using the matching provision from
        /// provisoes. Each entry's IdOrigem is the movement id, not the title id, and its document
        /// number is the title id.
        /// </summary>
        public List<LancamentoContabilBO> CriaBaixasDeProvisoesDeJuros(
            MovimentacaoFinanceiraBO movimentacaoFinanceira, 
            IEnumerable<ContaAPagar> titulosPagos, 
            IEnumerable<LancamentoContabilDTO> provisoes, 
            int idAnoAgricola)
        {
            var lancamentoContabilBOs = new List<LancamentoContabilBO>();

            var titulosPorId = titulosPagos.ToDictionary(t => t.Id);
            
            foreach (var pagamento in movimentacaoFinanceira.PagamentosDeTitulos)
            {
                // A payment that releases no provisioned interest produces no entry.
                if(pagamento.ValorBaixaProvisaoJuros == 0)
                    continue;

                if (!titulosPorId.ContainsKey(pagamento.IdContaAPagar))
                {
                    throw new Exception(String.Format("Título {0} não encontrado!", pagamento.IdContaAPagar));
                }

                var titulo = titulosPorId[pagamento.IdContaAPagar];

                // Financing payables need the provision tied to the same IdOrigem. Every other
                // payable takes the "ProvisaoDeJuros" whose IdOrigem is the payable itself.
                var provisao = titulo.Origem == "Financiamento" ?
                                    provisoes.FirstOrDefault(p => p.Origem == "Financiamento - Provisão Juros" && p.IdOrigem == titulo.IdOrigem.GetValueOrDefault() && titulo.IdOrigem.HasValue) :
                                    provisoes.FirstOrDefault(p => p.Origem == "ProvisaoDeJuros" && p.IdOrigem == titulo.Id);

                // One payment with an amount to release but no matching provision stops the whole
                // batch, and no list is returned.
                if (provisao == null)
                {
                    throw new Exception(String.Format("Provisão contábil dos juros do título {0} não encontrada!", titulo.Id));
                }

                var lancamentoContabilBO = new LancamentoContabilBO()
                {
                    DataReferencia = movimentacaoFinanceira.Data,
                    Historico = String.Format("BAIXA DE JUROS PROVISIONADOS TÍTULO {0} DE {1}", titulo.Id, titulo.NomeDoFornecedor),
                    IdAnoAgricola = idAnoAgricola,
                    IdEmpresa = titulo.IdEmpresa,
                    IdOrigem = movimentacaoFinanceira.Id,
                    NumeroDocumento = titulo.Id.ToString(),
                    Origem = "BaixaDeProvisaoDeJuros",
                    Valor = pagamento.ValorBaixaProvisaoJuros
                };

                // Added to the result before its lines are built, as in the requisition methods;
                // the same object collects them.
                lancamentoContabilBOs.Add(lancamentoContabilBO);

                foreach (var partidaProvisionada in provisao.Partidas)
                {
                    if (partidaProvisionada.ValorCredito == null)
                    {
                        continue;
                    }

                    var partida = new LancamentoContabilBO.Partida
                    {
                        IdCentroDeCustos = partidaProvisionada.IdCentroDeCustos,
                        IdClienteFornecedor = partidaProvisionada.IdClienteFornecedor == null ? 0 : partidaProvisionada.IdClienteFornecedor.Value,
                        IdContaContabil = partidaProvisionada.IdContaContabil,
                        IdUnidadeDeNegocios = partidaProvisionada.IdUnidadeDeNegocios,
                        Quantidade = partidaProvisionada.Quantidade,
                        ValorDebito = decimal.Round(partidaProvisionada.ValorCredito.Value / provisao.Valor.Value * pagamento.ValorBaixaProvisaoJuros, 2)
                    };

                    lancamentoContabilBO.AdicionaPartida(partida);
                }

                // The provision's first debit line supplies the account that is credited with the
                // full amount released; a provision without one stops the batch.
                var partidaDeDebito = provisao.Partidas
                    .Where(partida => partida.ValorDebito != null)
                    .FirstOrDefault();

                if (partidaDeDebito == null)
                {
                    throw new Exception(String.Format("O débito contábil da provisão de juros do título {0} não foi encontrado!", titulo.Id));
                }

                var partidaDeCredito = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = partidaDeDebito.IdContaContabil,
                    ValorCredito = pagamento.ValorBaixaProvisaoJuros
                };

                lancamentoContabilBO.AdicionaPartida(partidaDeCredito);
            }
            
            return lancamentoContabilBOs;
        }
    }
}
