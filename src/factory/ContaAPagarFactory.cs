/*
 * Creates ContaAPagar payables for several cases. Two overloads turn a withheld tax on a supplier
 * invoice or a purchase invoice into a single "Titulo" payable. That payable falls due the
 * following month on the configured day, moved back to a business day. Other overloads create a
 * blank "Previsao" form, split a model payable into numbered installments (with a foreign-currency
 * path), copy a payable, and turn a service payment authorization installment into a title. The
 * class holds no state; callers pass in every input each method needs.
 */
using Domain.bo;
using Domain.Compras;
using Domain.entity;
using Infra.TypeExtension;
using System;
using static Domain.bo.NotaFiscalDeFornecedorBO;
using DataTransfer.DTO;
namespace Domain.factory
{
    public class ContaAPagarFactory
    {
        /// <summary>
        /// Turns one withheld tax on a supplier invoice into a payable to the tax's configured
        /// supplier. It needs parametro to have a non-zero account, due day and supplier, and the
        /// invoice to have a company id.
        /// </summary>
        public ContaAPagar Cria(NotaFiscalDeFornecedorBO nota, Retencao retencao, ParametrosDasRetencoesDeImpostosDTO.Parametro parametro, string origem, int idAnoAgricola,string formaDeCobranca)
        {
            // Each missing setting stops the call with an exception that names the tax, before any
            // date or object is built.
            if (parametro.IdConta == 0)
            {
                throw new Exception("Conta contábil para provisionamento do tributo " + retencao.NomeDoImposto + " não informada!");
            }
            if (parametro.DiaDeVencimento == 0)
            {
                throw new Exception("Dia de vencimento do tributo " + retencao.NomeDoImposto + " não informado!");
            }
            if (parametro.IdFornecedor == 0)
            {
                throw new Exception("Fornecedor para provisionamento do tributo " + retencao.NomeDoImposto + " não informado!");
            }
            // The due date of the invoice is used when it is set, otherwise its emission date, as
            // the base month.
            var dtVenci = nota.DataDeVencimento ?? nota.DataDeEmissao;
            var dia = parametro.DiaDeVencimento;
            // The tax falls due in the month after the base. Month 5 gives month 6 of the same
            // year; month 12 rolls over to month 1 of the next year.
            var mes = dtVenci.Month < 12 ? dtVenci.Month + 1 : 1;
            var ano = dtVenci.Month < 12 ? dtVenci.Year : dtVenci.Year + 1;
            var dtVencimento = MyDate.GetNewDate(dia, mes, ano);
            var myDate = new MyDate();
            // Steps back one day at a time until IsDiaUtil accepts the date, so the due date never
            // moves past the computed day, only earlier.
            while (!myDate.IsDiaUtil(dtVencimento))
                dtVencimento = dtVencimento.AddDays(-1);
            var cp = new ContaAPagar();
            cp.DataEmissao = nota.DataDeEmissao;
            cp.DataFluxoDeCaixa = dtVencimento;
            cp.DataVencimento = dtVencimento;
            cp.IdAnoAgricola = idAnoAgricola;
            // .Value throws when the invoice has no company id.
            cp.IdEmpresa = nota.IdEmpresa.Value;
            cp.IdFornecedor = parametro.IdFornecedor;
            // The currency id is fixed at 1 for withheld taxes, whatever the invoice holds.
            cp.IdMoeda = 1;
            cp.IdOrigem = nota.Id;
            cp.IdUnidadeDeNegocio = nota.IdUnidadeDeNegocio;
            // The custom format "#,###" inserts the current culture's group separator. 1234
            // becomes "NF 1,234" with a comma separator or "NF 1.234" with a dot, and a number of
            // 0 leaves only "NF ".
            cp.NumeroDocumento = string.Format("NF {0:#,###}", nota.NumeroNotaFiscal);
            cp.NumeroParcela = "1/1";
            cp.Observacoes = retencao.NomeDoImposto + " RETIDO NA FONTE " + nota.NomeDoFornecedor + " - CNPJ " + nota.CnpjCpfFormatadoDoFornecedor;
            cp.Origem = origem;
            cp.Tipo = "Titulo";
            cp.Valor = retencao.Valor;
            cp.ValorPrincipal = retencao.Valor;
            cp.FormaDeCobranca = formaDeCobranca; 
            return cp;
        }

        /// <summary>
        /// Same validation, due-date rule and field mapping as the supplier-invoice overload,
        /// applied to a purchase invoice and its own Retencao type.
        /// </summary>
        public ContaAPagar Cria(NotaFiscalDeCompraBO nota, Domain.Compras.NotaFiscalDeCompraBO.Retencao retencao, ParametrosDasRetencoesDeImpostosDTO.Parametro parametro, string origem, int idAnoAgricola, string formaDeCobranca)
        {
            if (parametro.IdConta == 0)
            {
                throw new Exception("Conta contábil para provisionamento do tributo " + retencao.NomeDoImposto + " não informada!");
            }
            if (parametro.DiaDeVencimento == 0)
            {
                throw new Exception("Dia de vencimento do tributo " + retencao.NomeDoImposto + " não informado!");
            }
            if (parametro.IdFornecedor == 0)
            {
                throw new Exception("Fornecedor para provisionamento do tributo " + retencao.NomeDoImposto + " não informado!");
            }
            var dtVenci = nota.DataDeVencimento ?? nota.DataDeEmissao;
            var dia = parametro.DiaDeVencimento;
            var mes = dtVenci.Month < 12 ? dtVenci.Month + 1 : 1;
            var ano = dtVenci.Month < 12 ? dtVenci.Year : dtVenci.Year + 1;
            var dtVencimento = MyDate.GetNewDate(dia, mes, ano);
            var myDate = new MyDate();
            while (!myDate.IsDiaUtil(dtVencimento))
                dtVencimento = dtVencimento.AddDays(-1);
            var cp = new ContaAPagar();
            cp.DataEmissao = nota.DataDeEmissao;
            cp.DataFluxoDeCaixa = dtVencimento;
            cp.DataVencimento = dtVencimento;
            cp.IdAnoAgricola = idAnoAgricola;
            cp.IdEmpresa = nota.IdEmpresa.Value;
            cp.IdFornecedor = parametro.IdFornecedor;
            cp.IdMoeda = 1;
            cp.IdOrigem = nota.Id;
            cp.IdUnidadeDeNegocio = nota.IdUnidadeDeNegocio;
            cp.NumeroDocumento = string.Format("NF {0:#,###}", nota.NumeroNotaFiscal);
            cp.NumeroParcela = "1/1";
            // Supplier name and CNPJ/CPF come from the invoice's Fornecedor object, so it must not
            // be null.
            cp.Observacoes = retencao.NomeDoImposto + " RETIDO NA FONTE " + nota.Fornecedor.Nome + " - CNPJ " + nota.Fornecedor.CpfCnpjFormatado;
            cp.Origem = origem;
            cp.Tipo = "Titulo";
            cp.Valor = retencao.Valor;
            cp.ValorPrincipal = retencao.Valor;
            cp.FormaDeCobranca = formaDeCobranca;
            return cp;
        }
        /// <summary>
        /// Blank forecast payable for a new-entry form. A null currency gives empty name and
        /// symbol, and a null crop year gives id 0 and a null name. The currency id is 1 regardless
        /// of the moeda argument.
        /// </summary>
        public ContaAPagar Cria(MoedaDTO moeda, AnoAgricolaDTO anoAgricola)
        {
            return new ContaAPagar
            {
                Tipo = "Previsao",
                IdMoeda = 1,
                NomeDaMoeda = moeda == null ? string.Empty : moeda.Nome,
                SimboloDaMoeda = moeda == null ? string.Empty : moeda.Simbolo,
                IdAnoAgricola = anoAgricola == null ? 0 : anoAgricola.Id,
                NomeDoAnoAgricola = anoAgricola == null ? null : anoAgricola.AnoFormatado,
                Contabilizacao = "Nenhuma",
                LancamentoContabil = new LancamentoContabilDTO(),
                DataEmissao = DateTime.Today,
                DataVencimento = DateTime.Today,
                DataFluxoDeCaixa = DateTime.Today,
                FormaDeCobranca = "Não especificado"
            };
        }
        /// <summary>
        /// Builds installment number parcela.NumeroParcela out of numeroTotalDeParcelas from a
        /// model payable. Header data is copied, and the due and cash-flow dates come from the
        /// installment. The amounts come either from the model's foreign-currency document or
        /// directly from the installment.
        /// </summary>
        public ContaAPagar Cria(ContaAPagar modelo, ParcelaDTO parcela, int numeroTotalDeParcelas)
        {
            // The combined name is first composed here from the name and trade name. The line near
            // the end of the method replaces it with modelo's own combined value. An empty Origem
            // is stored as null. Installment 2 of 3 gives "2/3".
            var cp = new ContaAPagar
            {
                CodigoDoTipoDeDocumento = modelo.CodigoDoTipoDeDocumento,
                Tipo = modelo.Tipo,
                IdMoeda = modelo.IdMoeda,
                IdEmpresa = modelo.IdEmpresa,
                IdFornecedor = modelo.IdFornecedor,
                IdContaContabilFornecedor = modelo.IdContaContabilFornecedor,
                NomeDaContaContabilDoFornecedor = modelo.NomeDaContaContabilDoFornecedor,
                IdUnidadeDeNegocio = modelo.IdUnidadeDeNegocio,
                NomeDaEmpresa = modelo.NomeDaEmpresa,
                NomeDoFornecedor = modelo.NomeDoFornecedor,
                NomeFantasiaDoFornecedor = modelo.NomeFantasiaDoFornecedor,
                RazaoSocialENomeFantasiaDoFornecedor = modelo.NomeDoFornecedor + " - " + modelo.NomeFantasiaDoFornecedor,
                NomeDaUnidadeDeNegocio = modelo.NomeDaUnidadeDeNegocio,
                NumeroDocumento = modelo.NumeroDocumento,
                NumeroDoPedido = modelo.NumeroDoPedido,
                DataEmissao = modelo.DataEmissao,
                Observacoes = modelo.Observacoes,
                IdAnoAgricola = modelo.IdAnoAgricola,
                Origem = string.IsNullOrEmpty(modelo.Origem) ? null : modelo.Origem,
                IdOrigem = modelo.IdOrigem,
                NumeroParcela = string.Format("{0}/{1}", parcela.NumeroParcela, numeroTotalDeParcelas),
                DataVencimento = parcela.DataVencimento,
                DataFluxoDeCaixa = parcela.DataVencimento,
                NomeDaMoeda = modelo.NomeDaMoeda,
                SimboloDaMoeda = modelo.SimboloDaMoeda,
                FormaDeCobranca = modelo.FormaDeCobranca,
                Tag1 = modelo.Tag1,
                Tag2 = modelo.Tag2
               
            };
      
            // The foreign-currency document is cloned, then Id and TimeStamp are cleared so the
            // copy does not carry the model's identity. It gets this installment's principal and
            // interest, and Calcula runs before its results are read. That order matters, because
            // the four fields read next come from the recalculated document. Principal and
            // interest are taken at the initial exchange rate, the total at the final rate, and
            // the exchange variation is stored apart from them.
            if (modelo.DocumentoEmMoedaEstrangeira != null)
            {
                cp.DocumentoEmMoedaEstrangeira = modelo.DocumentoEmMoedaEstrangeira.Clona();
                cp.DocumentoEmMoedaEstrangeira.Id = 0;
                cp.DocumentoEmMoedaEstrangeira.TimeStamp = null;
                cp.DocumentoEmMoedaEstrangeira.ValorPrincipal = parcela.ValorPrincipal;
                cp.DocumentoEmMoedaEstrangeira.ValorDosJuros = parcela.ValorDosJurosProvisionados;
                cp.DocumentoEmMoedaEstrangeira.Calcula();
                cp.ValorPrincipal = cp.DocumentoEmMoedaEstrangeira.ValorPrincipalAoCambioInicial;
                cp.ValorDosJurosProvisionados = cp.DocumentoEmMoedaEstrangeira.ValorDosJurosAoCambioInicial;
                cp.Valor = cp.DocumentoEmMoedaEstrangeira.ValorTotalAoCambioFinal;
                cp.ValorDaVariacaoCambial = cp.DocumentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;
                // The installment's own total is kept as the amount in foreign currency.
                cp.ValorTotalEmMoedaEstrangeira = parcela.Valor;
            }
            else
            {
                // In local currency the total is principal plus provisioned interest, for example
                // 1000 + 50 = 1050.
                cp.ValorPrincipal = parcela.ValorPrincipal;
                cp.ValorDosJurosProvisionados = parcela.ValorDosJurosProvisionados;
                cp.Valor = cp.ValorPrincipal + cp.ValorDosJurosProvisionados;

            }
            // These assignments run after the value branch, so they apply on both the foreign and
            // local paths.
            cp.IdContaDeDebitoDaProvisaoDeJuros = modelo.IdContaDeDebitoDaProvisaoDeJuros;
            cp.IdContaDeCreditoDaProvisaoDeJuros = modelo.IdContaDeCreditoDaProvisaoDeJuros;
            cp.NomeDoFornecedor = modelo.NomeDoFornecedor;
            cp.RazaoSocialENomeFantasiaDoFornecedor = modelo.RazaoSocialENomeFantasiaDoFornecedor;
            cp.IdNotaDeDebito = modelo.IdNotaDeDebito;
            cp.DescricaoDaNotaDeDebito = modelo.DescricaoDaNotaDeDebito;
            cp.Contabilizacao = modelo.Contabilizacao;
            return cp;
        }
        /// <summary>
        /// Copies the listed fields of a payable into a new object. Id and other unlisted fields
        /// stay at their defaults. The cash-flow date is taken from the model's due date, not from
        /// its own cash-flow date.
        /// </summary>
        public ContaAPagar Cria(ContaAPagar modelo)
        {
            return new ContaAPagar
            {
                Tipo = modelo.Tipo,
                IdMoeda = modelo.IdMoeda,
                IdEmpresa = modelo.IdEmpresa,
                IdFornecedor = modelo.IdFornecedor,
                IdUnidadeDeNegocio = modelo.IdUnidadeDeNegocio,
                ValorPrincipal = modelo.ValorPrincipal,
                ValorDaVariacaoCambial = modelo.ValorDaVariacaoCambial,
                Valor = modelo.Valor,
                Observacoes = modelo.Observacoes,
                IdAnoAgricola = modelo.IdAnoAgricola,
                DataEmissao = modelo.DataEmissao,
                DataVencimento = modelo.DataVencimento,
                DataFluxoDeCaixa = modelo.DataVencimento,
                ValorTotalEmMoedaEstrangeira = modelo.ValorTotalEmMoedaEstrangeira,
                FormaDeCobranca = modelo.FormaDeCobranca,
                NumeroDocumento = modelo.NumeroDocumento,
                NumeroDoPedido = modelo.NumeroDoPedido,
                Tag1 = modelo.Tag1,
                Tag2 = modelo.Tag2,
                CodigoDoTipoDeDocumento = modelo.CodigoDoTipoDeDocumento
            };
        }
        /// <summary>
        /// Turns one installment of a service payment authorization into a local-currency title
        /// (IdMoeda 1). Principal and total both equal the installment value.
        /// </summary>
        public ContaAPagar Cria(AutorizacaoDePagamentoDeServicosDTO autorizacao, AutorizacaoDePagamentoDeServicosDTO.Parcela parcela, int idAnoAgricola, int numeroDaParcela)
        {

            var contaAPagar = new ContaAPagar();
            contaAPagar.IdAnoAgricola = idAnoAgricola;
            contaAPagar.ValorPrincipal = parcela.Valor;
            contaAPagar.Valor = parcela.Valor;
            contaAPagar.Tipo = "Titulo";
            contaAPagar.IdEmpresa = autorizacao.IdEmpresa;
            contaAPagar.IdFornecedor = autorizacao.IdFornecedor;
            contaAPagar.IdMoeda = 1;
            // Only these four service types set Origem. Any other value leaves Origem at its
            // default.
            switch (autorizacao.TipoDeServico)
            {
                case "Frete de Compra": contaAPagar.Origem = "FreteDeCompra"; break;
                case "Frete de Venda": contaAPagar.Origem = "FreteDeVenda"; break;
                case "Frete de Grãos": contaAPagar.Origem = "FreteDeGraos"; break;
                case "Mecanização Agrícola": contaAPagar.Origem = "Servicos"; break;
            }
            contaAPagar.IdOrigem = autorizacao.Id;
            contaAPagar.IdUnidadeDeNegocio = autorizacao.IdUnidadeDeNegocio;
            // Installment 1 of an authorization with 4 installments gives "1/4".
            contaAPagar.NumeroParcela = string.Format("{0}/{1}", numeroDaParcela, autorizacao.NumeroDeParcelas);
            // Without a document number this gives "Aut.Pgto 42" for authorization 42. With one it
            // gives "ABC - Aut.Pgto 42". Only that combined form passes through Truncate(50).
            contaAPagar.NumeroDocumento = string.IsNullOrEmpty(autorizacao.NumeroDocumento) ? string.Format("Aut.Pgto {0}", autorizacao.Id) :
                string.Format("{0} - Aut.Pgto {1}", autorizacao.NumeroDocumento, autorizacao.Id).Truncate(50);
            contaAPagar.DataEmissao = autorizacao.Data;
            contaAPagar.DataVencimento = parcela.DataVencimento;
            contaAPagar.DataFluxoDeCaixa = parcela.DataVencimento;
            contaAPagar.NomeDoFornecedor = autorizacao.NomeDoFornecedor;
            contaAPagar.Observacoes = autorizacao.Observacoes;
            contaAPagar.FormaDeCobranca = autorizacao.FormaDeCobranca;
            return contaAPagar;
        }
    }
}
