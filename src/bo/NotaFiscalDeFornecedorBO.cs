/*
 * Holds a supplier invoice header with its nested Item lines and Retencao withholdings. Every
 * stored property is serialized under a short DataContract member name and raises a change
 * notification only when its value really changes. Read-only properties recompute summaries from
 * Itens on each read, such as joined order numbers, weight, reimbursable value and formatted
 * documents, and several setters also announce the derived names that read them. Calcula rolls
 * item net values into the header and spreads a transport document's freight across the items. It
 * subtracts the current ValorTotalDasRetencoes, so the withholdings must be totalled first for
 * them to count. Valida and Item.Valida gather every rule violation into one message and throw a
 * single Exception.
 */
using Constants.VO;
using DataTransfer.DTO;
using DataTransfer.Factory;
using Infra.Type;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Domain.bo
{
    /// <summary>
    /// The contract name and the short DataMember names below define the serialized shape. Renaming
    /// one of them changes what DataContractSerializer reads and writes, while renaming only the C#
    /// property leaves the wire format as it is.
    /// </summary>
    [DataContract(Name = "DC005")]
    public class NotaFiscalDeFornecedorBO : DTOBase
    {
        #region Membros

        /// <summary>
        /// The three date fields are written only through their setters, which mark each value with
        /// DateTimeKind.Utc.
        /// </summary>
        DateTime dataDeEntrada;
        DateTime dataDeEmissao;
        DateTime? dataDeVencimento;
        /// <summary>
        /// Only the Id of this company is serialized, through IdEmpresa; the object itself is
        /// ignored by the contract.
        /// </summary>
        EmpresaDTO empresa;
        int __Id;
        byte[] __TimeStamp;
        int __NumeroNotaFiscal;
        string __SerieNotaFiscal;
        int __IdFornecedor;
        decimal __ValorLiquido;
        string __Observacao;
        int? __IdEmpresa;
        bool __VerificarOrdemDeCompra;
        decimal __ValorTotalDosProdutos;
        string __ChaveDeAcesso;
        string __NaturezaDaOperacao;
        string __SiglaDoEstadoDeOrigem;
        string __SiglaDoEstadoDeDestino;
        string __TipoDeOperacao;
        string __NomeDoFornecedor;
        string __NomeFantasiaDoFornecedor;
        decimal __ValorIntegrado;
        string __Contabilizada;
        int? __IdNotaDeDebito;
        string __DescricaoDaNotaDeDebito;
        string __CnpjCpfDoFornecedor;
        decimal __ValorImpostosARecuperar;
        decimal __ValorLiquidoDosItens;
        decimal __ValorDoDesconto;
        int? __IdUnidadeDeNegocio;
        string __NomeDaUnidadeDeNegocio;
        decimal __ValorDaBaseDeCalculoDasRetencoes;
        decimal __PercentagemTotalDasRetencoes;
        decimal __ValorTotalDasRetencoes;
        int? __IdPesagem;
        string __DescricaoDaPesagem;
        LancamentoContabilDTO __LancamentoContabil;
        /// <summary>
        /// Several members iterate this list without a null test, so Itens must be assigned before
        /// they run.
        /// </summary>
        ExtendedBindingList<Item> __Itens;
        ExtendedBindingList<Retencao> __Retencoes;
        int __IdAnoAgricola;
        string __Tag1;
        decimal __ValorTotalDasRetencoesPersistidas;
        ClassificacaoContabilDTO __ClassificacaoContabilDoDesconto;
        ConhecimentoDeTransporteDTO __ConhecimentoDeTransporte;
        int __IdTipoDeEntrada;
        string __InformacoesComplementares;
        PesagemDTO __Pesagem;
        int? __IdArquivoPdf;
        int? __IdArquivoXml;
        int? __IdArquivoRSE;

        #endregion

        #region Propriedades

        /// <summary>
        /// Each setter in this class follows the same pattern: return early when the new value
        /// equals the stored one, store it, then raise OnPropertyChanged with a name from
        /// NomesDePropriedades. The early return keeps a repeated assignment from raising a
        /// notification.
        /// </summary>
        [DataMember(Name = "A")]
        public int Id
        {
            get { return __Id; }
            set
            {
                if (__Id == value) return;
                __Id = value;
                OnPropertyChanged(NomesDePropriedades.Id);
            }
        }

        /// <summary>
        /// Object.Equals compares arrays by reference, so a new array with the same bytes still
        /// counts as a change and raises the notification. EmitDefaultValue = false leaves the
        /// member out of the serialized form while it is null.
        /// </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp
        {
            get { return __TimeStamp; }
            set
            {
                if (Object.Equals(__TimeStamp, value)) return;
                __TimeStamp = value;
                OnPropertyChanged(NomesDePropriedades.TimeStamp);
            }
        }

        /// <summary>
        /// SpecifyKind only relabels the value as UTC without shifting its clock time, so 10:00
        /// stays 10:00. The equality test runs before the relabelling and DateTime.Equals ignores
        /// Kind, so an assignment that differs only in Kind returns early and the stored Kind is
        /// unchanged.
        /// </summary>
        [DataMember(Name = "C")]
        public DateTime DataDeEntrada
        {
            get { return dataDeEntrada; }
            set
            {
                if (DateTime.Equals(dataDeEntrada, value)) return;
                dataDeEntrada = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnPropertyChanged(NomesDePropriedades.DataDeEntrada);
            }
        }

        /// <summary>
        /// Gets the same UTC relabelling and the same Kind-blind equality test as DataDeEntrada.
        /// </summary>
        [DataMember(Name = "D")]
        public DateTime DataDeEmissao
        {
            get { return dataDeEmissao; }
            set
            {
                if (DateTime.Equals(dataDeEmissao, value)) return;
                dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnPropertyChanged(NomesDePropriedades.DataDeEmissao);
            }
        }

        /// <summary>
        /// Optional due date. Null stays null, and a value gets the same UTC relabelling as the
        /// other dates. Valida checks only its year range, so it may fall before the emission date.
        /// </summary>
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public DateTime? DataDeVencimento
        {
            get { return dataDeVencimento; }
            set
            {
                if (Nullable.Equals(dataDeVencimento, value)) return;
                dataDeVencimento = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : (DateTime?)null;
                OnPropertyChanged(NomesDePropriedades.DataDeVencimento);
            }
        }

        [DataMember(Name = "F")]
        public int NumeroNotaFiscal
        {
            get { return __NumeroNotaFiscal; }
            set
            {
                if (__NumeroNotaFiscal == value) return;
                __NumeroNotaFiscal = value;
                OnPropertyChanged(NomesDePropriedades.NumeroNotaFiscal);
            }
        }

        /// <summary>
        /// The static String.Equals is ordinal and case-sensitive, so replacing "a" with "A" counts
        /// as a change.
        /// </summary>
        [DataMember(Name = "G")]
        public string SerieNotaFiscal
        {
            get { return __SerieNotaFiscal; }
            set
            {
                if (String.Equals(__SerieNotaFiscal, value)) return;
                __SerieNotaFiscal = value;
                OnPropertyChanged(NomesDePropriedades.SerieNotaFiscal);
            }
        }

        [DataMember(Name = "H")]
        public int IdFornecedor
        {
            get { return __IdFornecedor; }
            set
            {
                if (__IdFornecedor == value) return;
                __IdFornecedor = value;
                OnPropertyChanged(NomesDePropriedades.IdFornecedor);
            }
        }

        /// <summary>
        /// Besides its own name, the setter announces SaldoAIntegrarComFinanceiro and
        /// ValorReembolsavel because both getters read this value. A new derived property that
        /// reads ValorLiquido needs its name raised here as well.
        /// </summary>
        [DataMember(Name = "I")]
        public decimal ValorLiquido
        {
            get { return __ValorLiquido; }
            set
            {
                if (Decimal.Equals(__ValorLiquido, value)) return;
                __ValorLiquido = value;
                OnPropertyChanged(NomesDePropriedades.SaldoAIntegrarComFinanceiro);
                OnPropertyChanged(NomesDePropriedades.ValorReembolsavel);
                OnPropertyChanged(NomesDePropriedades.ValorLiquido);
            }
        }

        [DataMember(Name = "J", EmitDefaultValue = false)]
        public string Observacao
        {
            get { return __Observacao; }
            set
            {
                if (String.Equals(__Observacao, value)) return;
                __Observacao = value;
                OnPropertyChanged(NomesDePropriedades.Observacao);
            }
        }

        /// <summary>
        /// Set directly or by the Empresa setter, which writes 0 rather than null when the company
        /// is cleared. Valida treats null and 0 alike as a missing recipient.
        /// </summary>
        [DataMember(Name = "L")]
        public int? IdEmpresa
        {
            get { return __IdEmpresa; }
            set
            {
                if (Nullable.Equals(__IdEmpresa, value)) return;
                __IdEmpresa = value;
                OnPropertyChanged(NomesDePropriedades.IdEmpresa);
            }
        }

        [DataMember(Name = "N")]
        public bool VerificarOrdemDeCompra
        {
            get { return __VerificarOrdemDeCompra; }
            set
            {
                if (__VerificarOrdemDeCompra == value) return;
                __VerificarOrdemDeCompra = value;
                OnPropertyChanged(NomesDePropriedades.VerificarOrdemDeCompra);
            }
        }

        [DataMember(Name = "O")]
        public decimal ValorTotalDosProdutos
        {
            get { return __ValorTotalDosProdutos; }
            set
            {
                if (Decimal.Equals(__ValorTotalDosProdutos, value)) return;
                __ValorTotalDosProdutos = value;
                OnPropertyChanged(NomesDePropriedades.ValorTotalDosProdutos);
            }
        }

        /// <summary>
        /// Object.Equals on two strings compares their contents ordinally, so this behaves like the
        /// String.Equals checks elsewhere. ChaveDeAcessoFormatada is announced first because it
        /// reads this field.
        /// </summary>
        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public string ChaveDeAcesso
        {
            get { return __ChaveDeAcesso; }
            set
            {
                if (Object.Equals(__ChaveDeAcesso, value)) return;
                __ChaveDeAcesso = value;
                OnPropertyChanged(NomesDePropriedades.ChaveDeAcessoFormatada);
                OnPropertyChanged(NomesDePropriedades.ChaveDeAcesso);
            }
        }

        [DataMember(Name = "R", EmitDefaultValue = false)]
        public string NaturezaDaOperacao
        {
            get { return __NaturezaDaOperacao; }
            set
            {
                if (String.Equals(__NaturezaDaOperacao, value)) return;
                __NaturezaDaOperacao = value;
                OnPropertyChanged(NomesDePropriedades.NaturezaDaOperacao);
            }
        }

        [DataMember(Name = "S", EmitDefaultValue = false)]
        public string SiglaDoEstadoDeOrigem
        {
            get { return __SiglaDoEstadoDeOrigem; }
            set
            {
                if (String.Equals(__SiglaDoEstadoDeOrigem, value)) return;
                __SiglaDoEstadoDeOrigem = value;
                OnPropertyChanged(NomesDePropriedades.SiglaDoEstadoDeOrigem);
            }
        }

        [DataMember(Name = "T", EmitDefaultValue = false)]
        public string SiglaDoEstadoDeDestino
        {
            get { return __SiglaDoEstadoDeDestino; }
            set
            {
                if (String.Equals(__SiglaDoEstadoDeDestino, value)) return;
                __SiglaDoEstadoDeDestino = value;
                OnPropertyChanged(NomesDePropriedades.SiglaDoEstadoDeDestino);
            }
        }

        [DataMember(Name = "U", EmitDefaultValue = false)]
        public string TipoDeOperacao
        {
            get { return __TipoDeOperacao; }
            set
            {
                if (String.Equals(__TipoDeOperacao, value)) return;
                __TipoDeOperacao = value;
                OnPropertyChanged(NomesDePropriedades.TipoDeOperacao);
            }
        }

        [DataMember(Name = "V", EmitDefaultValue = false)]
        public string NomeDoFornecedor
        {
            get { return __NomeDoFornecedor; }
            set
            {
                if (String.Equals(__NomeDoFornecedor, value)) return;
                __NomeDoFornecedor = value;
                OnPropertyChanged(NomesDePropriedades.NomeDoFornecedor);
            }
        }

        [DataMember(Name = "W", EmitDefaultValue = false)]
        public string NomeFantasiaDoFornecedor
        {
            get { return __NomeFantasiaDoFornecedor; }
            set
            {
                if (String.Equals(__NomeFantasiaDoFornecedor, value)) return;
                __NomeFantasiaDoFornecedor = value;
                OnPropertyChanged(NomesDePropriedades.NomeFantasiaDoFornecedor);
            }
        }

        /// <summary>
        /// Announces SaldoAIntegrarComFinanceiro too, which is ValorLiquido minus this value.
        /// </summary>
        [DataMember(Name = "X")]
        public decimal ValorIntegrado
        {
            get { return __ValorIntegrado; }
            set
            {
                if (Decimal.Equals(__ValorIntegrado, value)) return;
                __ValorIntegrado = value;
                OnPropertyChanged(NomesDePropriedades.SaldoAIntegrarComFinanceiro);
                OnPropertyChanged(NomesDePropriedades.ValorIntegrado);
            }
        }

        [DataMember(Name = "c")]
        public string Contabilizada
        {
            get { return __Contabilizada; }
            set
            {
                if (String.Equals(__Contabilizada, value)) return;
                __Contabilizada = value;
                OnPropertyChanged(NomesDePropriedades.Contabilizada);
            }
        }

        [DataMember(Name = "d", EmitDefaultValue = false)]
        public int? IdNotaDeDebito
        {
            get { return __IdNotaDeDebito; }
            set
            {
                if (Nullable.Equals(__IdNotaDeDebito, value)) return;
                __IdNotaDeDebito = value;
                OnPropertyChanged(NomesDePropriedades.IdNotaDeDebito);
            }
        }

        [DataMember(Name = "e", EmitDefaultValue = false)]
        public string DescricaoDaNotaDeDebito
        {
            get { return __DescricaoDaNotaDeDebito; }
            set
            {
                if (String.Equals(__DescricaoDaNotaDeDebito, value)) return;
                __DescricaoDaNotaDeDebito = value;
                OnPropertyChanged(NomesDePropriedades.DescricaoDaNotaDeDebito);
            }
        }

        /// <summary>
        /// Also announces CnpjCpfFormatadoDoFornecedor, which reads the backing field directly.
        /// </summary>
        [DataMember(Name = "f", EmitDefaultValue = false)]
        public string CnpjCpfDoFornecedor
        {
            get { return __CnpjCpfDoFornecedor; }
            set
            {
                if (String.Equals(__CnpjCpfDoFornecedor, value)) return;
                __CnpjCpfDoFornecedor = value;
                OnPropertyChanged(NomesDePropriedades.CnpjCpfFormatadoDoFornecedor);
                OnPropertyChanged(NomesDePropriedades.CnpjCpfDoFornecedor);
            }
        }

        [DataMember(Name = "g")]
        public decimal ValorImpostosARecuperar
        {
            get { return __ValorImpostosARecuperar; }
            set
            {
                if (Decimal.Equals(__ValorImpostosARecuperar, value)) return;
                __ValorImpostosARecuperar = value;
                OnPropertyChanged(NomesDePropriedades.ValorImpostosARecuperar);
            }
        }

        [DataMember(Name = "h")]
        public decimal ValorLiquidoDosItens
        {
            get { return __ValorLiquidoDosItens; }
            set
            {
                if (Decimal.Equals(__ValorLiquidoDosItens, value)) return;
                __ValorLiquidoDosItens = value;
                OnPropertyChanged(NomesDePropriedades.ValorLiquidoDosItens);
            }
        }

        [DataMember(Name = "i")]
        public decimal ValorDoDesconto
        {
            get { return __ValorDoDesconto; }
            set
            {
                if (Decimal.Equals(__ValorDoDesconto, value)) return;
                __ValorDoDesconto = value;
                OnPropertyChanged(NomesDePropriedades.ValorDoDesconto);
            }
        }

        [DataMember(Name = "j", EmitDefaultValue = false)]
        public int? IdUnidadeDeNegocio
        {
            get { return __IdUnidadeDeNegocio; }
            set
            {
                if (Nullable.Equals(__IdUnidadeDeNegocio, value)) return;
                __IdUnidadeDeNegocio = value;
                OnPropertyChanged(NomesDePropriedades.IdUnidadeDeNegocio);
            }
        }

        [DataMember(Name = "k", EmitDefaultValue = false)]
        public string NomeDaUnidadeDeNegocio
        {
            get { return __NomeDaUnidadeDeNegocio; }
            set
            {
                if (String.Equals(__NomeDaUnidadeDeNegocio, value)) return;
                __NomeDaUnidadeDeNegocio = value;
                OnPropertyChanged(NomesDePropriedades.NomeDaUnidadeDeNegocio);
            }
        }

        /// <summary>
        /// Every withholding percentage is applied to this base by CalculaValoresDasRetencoes.
        /// Changing the base does not recompute the withholdings; that method must be called.
        /// </summary>
        [DataMember(Name = "l")]
        public decimal ValorDaBaseDeCalculoDasRetencoes
        {
            get { return __ValorDaBaseDeCalculoDasRetencoes; }
            set
            {
                if (Decimal.Equals(__ValorDaBaseDeCalculoDasRetencoes, value)) return;
                __ValorDaBaseDeCalculoDasRetencoes = value;
                OnPropertyChanged(NomesDePropriedades.ValorDaBaseDeCalculoDasRetencoes);
            }
        }

        /// <summary>
        /// Written by CalculaTotalDasRetencoes as the plain sum of the withholding percentages.
        /// </summary>
        [DataMember(Name = "m")]
        public decimal PercentagemTotalDasRetencoes
        {
            get { return __PercentagemTotalDasRetencoes; }
            set
            {
                if (Decimal.Equals(__PercentagemTotalDasRetencoes, value)) return;
                __PercentagemTotalDasRetencoes = value;
                OnPropertyChanged(NomesDePropriedades.PercentagemTotalDasRetencoes);
            }
        }

        /// <summary>
        /// Written by CalculaTotalDasRetencoes, and Calcula subtracts it from the items' net total
        /// to get ValorLiquido.
        /// </summary>
        [DataMember(Name = "n")]
        public decimal ValorTotalDasRetencoes
        {
            get { return __ValorTotalDasRetencoes; }
            set
            {
                if (Decimal.Equals(__ValorTotalDasRetencoes, value)) return;
                __ValorTotalDasRetencoes = value;
                OnPropertyChanged(NomesDePropriedades.ValorTotalDasRetencoes);
            }
        }

        [DataMember(Name = "o", EmitDefaultValue = false)]
        public int? IdPesagem
        {
            get { return __IdPesagem; }
            set
            {
                if (Nullable.Equals(__IdPesagem, value)) return;
                __IdPesagem = value;
                OnPropertyChanged(NomesDePropriedades.IdPesagem);
            }
        }

        [DataMember(Name = "p", EmitDefaultValue = false)]
        public string DescricaoDaPesagem
        {
            get { return __DescricaoDaPesagem; }
            set
            {
                if (String.Equals(__DescricaoDaPesagem, value)) return;
                __DescricaoDaPesagem = value;
                OnPropertyChanged(NomesDePropriedades.DescricaoDaPesagem);
            }
        }

        /// <summary>
        /// When present, CarregaClassificacoesContabeis matches its debit entries to items. When
        /// null, that method builds a fresh classification for each item from its net value.
        /// </summary>
        [DataMember(Name = "q", EmitDefaultValue = false)]
        public LancamentoContabilDTO LancamentoContabil
        {
            get { return __LancamentoContabil; }
            set
            {
                if (Object.Equals(__LancamentoContabil, value)) return;
                __LancamentoContabil = value;
                OnPropertyChanged(NomesDePropriedades.LancamentoContabil);
            }
        }

        /// <summary>
        /// Replacing the list announces every derived header property that reads the items, then
        /// Itens itself. A new derived property that reads Itens needs its name added to this
        /// sequence.
        /// </summary>
        [DataMember(Name = "r")]
        public ExtendedBindingList<Item> Itens
        {
            get { return __Itens; }
            set
            {
                if (Object.Equals(__Itens, value)) return;
                __Itens = value;
                OnPropertyChanged(NomesDePropriedades.NomeDoLocalDeArmazenagem);
                OnPropertyChanged(NomesDePropriedades.NumerosDasOrdensDeCompra);
                OnPropertyChanged(NomesDePropriedades.NumerosDosPedidos);
                OnPropertyChanged(NomesDePropriedades.ValorTotalDosDescontos);
                OnPropertyChanged(NomesDePropriedades.ValorReembolsavel);
                OnPropertyChanged(NomesDePropriedades.PossuiVinculoComOrdemDeCompra);
                OnPropertyChanged(NomesDePropriedades.PossuiVinculoComClienteDORNEVO);
                OnPropertyChanged(NomesDePropriedades.ManutencoesDeAtivoFixo);
                OnPropertyChanged(NomesDePropriedades.ItensDaClassificacaoContabil);
                OnPropertyChanged(NomesDePropriedades.ValorClassificado);
                OnPropertyChanged(NomesDePropriedades.PesoLiquido);
                OnPropertyChanged(NomesDePropriedades.PossuiVinculoComOrdensDeCompraEmMoedaEstrangeira);
                OnPropertyChanged(NomesDePropriedades.ValorNaoReembolsavel);
                OnPropertyChanged(NomesDePropriedades.Itens);
            }
        }

        /// <summary>
        /// The list whose entries CalculaValoresDasRetencoes, MergeRetencoes and
        /// CalculaTotalDasRetencoes work on.
        /// </summary>
        [DataMember(Name = "s")]
        public ExtendedBindingList<Retencao> Retencoes
        {
            get { return __Retencoes; }
            set
            {
                if (Object.Equals(__Retencoes, value)) return;
                __Retencoes = value;
                OnPropertyChanged(NomesDePropriedades.Retencoes);
            }
        }

        [DataMember(Name = "t")]
        public int IdAnoAgricola
        {
            get { return __IdAnoAgricola; }
            set
            {
                if (__IdAnoAgricola == value) return;
                __IdAnoAgricola = value;
                OnPropertyChanged(NomesDePropriedades.IdAnoAgricola);
            }
        }

        [DataMember(Name = "u", EmitDefaultValue = false)]
        public string Tag1
        {
            get { return __Tag1; }
            set
            {
                if (String.Equals(__Tag1, value)) return;
                __Tag1 = value;
                OnPropertyChanged(NomesDePropriedades.Tag1);
            }
        }

        [DataMember(Name = "v")]
        public decimal ValorTotalDasRetencoesPersistidas
        {
            get { return __ValorTotalDasRetencoesPersistidas; }
            set
            {
                if (Decimal.Equals(__ValorTotalDasRetencoesPersistidas, value)) return;
                __ValorTotalDasRetencoesPersistidas = value;
                OnPropertyChanged(NomesDePropriedades.ValorTotalDasRetencoesPersistidas);
            }
        }

        [DataMember(Name = "w")]
        public ClassificacaoContabilDTO ClassificacaoContabilDoDesconto
        {
            get { return __ClassificacaoContabilDoDesconto; }
            set
            {
                if (Object.Equals(__ClassificacaoContabilDoDesconto, value)) return;
                __ClassificacaoContabilDoDesconto = value;
                OnPropertyChanged(NomesDePropriedades.ClassificacaoContabilDoDesconto);
            }
        }

        /// <summary>
        /// When set, Calcula spreads its ValorTotalLiquido across the items in proportion to their
        /// net values. When null, every item's freight share is zero.
        /// </summary>
        [DataMember(Name = "x", EmitDefaultValue = false)]
        public ConhecimentoDeTransporteDTO ConhecimentoDeTransporte
        {
            get { return __ConhecimentoDeTransporte; }
            set
            {
                if (Object.Equals(__ConhecimentoDeTransporte, value)) return;
                __ConhecimentoDeTransporte = value;
                OnPropertyChanged(NomesDePropriedades.ConhecimentoDeTransporte);
            }
        }

        /// <summary>
        /// Also announces TipoDeEntrada and ValorReembolsavel, both derived from this id. Valida
        /// rejects 0.
        /// </summary>
        [DataMember(Name = "y")]
        public int IdTipoDeEntrada
        {
            get { return __IdTipoDeEntrada; }
            set
            {
                if (__IdTipoDeEntrada == value) return;
                __IdTipoDeEntrada = value;
                OnPropertyChanged(NomesDePropriedades.TipoDeEntrada);
                OnPropertyChanged(NomesDePropriedades.ValorReembolsavel);
                OnPropertyChanged(NomesDePropriedades.IdTipoDeEntrada);
            }
        }

        [DataMember(Name = "z", EmitDefaultValue = false)]
        public string InformacoesComplementares
        {
            get { return __InformacoesComplementares; }
            set
            {
                if (String.Equals(__InformacoesComplementares, value)) return;
                __InformacoesComplementares = value;
                OnPropertyChanged(NomesDePropriedades.InformacoesComplementares);
            }
        }

        /// <summary>
        /// Not serialized. The setter announces NomeDaEmpresa and Empresa, then pushes the
        /// company's Id into IdEmpresa, or 0 when cleared, so IdEmpresa raises its own change
        /// afterwards. Assigning IdEmpresa directly leaves this reference as it was, so the two can
        /// differ.
        /// </summary>
        [IgnoreDataMember]
        public EmpresaDTO Empresa
        {
            get { return empresa; }
            set
            {
                if (Object.Equals(empresa, value)) return;
                empresa = value;
                OnPropertyChanged(NomesDePropriedades.NomeDaEmpresa);
                OnPropertyChanged(NomesDePropriedades.Empresa);
                IdEmpresa = empresa == null ? 0 : empresa.Id;
            }
        }

        /// <summary>
        /// Not serialized, so a deserialized instance has it null even when IdPesagem is set. When
        /// an item's stock product requires weighing, Valida tests this object, not IdPesagem, so
        /// it must be assigned on the instance being validated.
        /// </summary>
        [IgnoreDataMember]
        public PesagemDTO Pesagem
        {
            get { return __Pesagem; }
            set
            {
                if (Object.Equals(__Pesagem, value)) return;
                __Pesagem = value;
                OnPropertyChanged(NomesDePropriedades.Pesagem);
            }
        }

        /// <summary>
        /// The three stored-file ids are excluded from the data contract and exist only on the
        /// local instance.
        /// </summary>
        [IgnoreDataMember]
        public int? IdArquivoPdf
        {
            get { return __IdArquivoPdf; }
            set
            {
                if (Nullable.Equals(__IdArquivoPdf, value)) return;
                __IdArquivoPdf = value;
                OnPropertyChanged(NomesDePropriedades.IdArquivoPdf);
            }
        }

        [IgnoreDataMember]
        public int? IdArquivoXml
        {
            get { return __IdArquivoXml; }
            set
            {
                if (Nullable.Equals(__IdArquivoXml, value)) return;
                __IdArquivoXml = value;
                OnPropertyChanged(NomesDePropriedades.IdArquivoXml);
            }
        }

        [IgnoreDataMember]
        public int? IdArquivoRSE
        {
            get { return __IdArquivoRSE; }
            set
            {
                if (Nullable.Equals(__IdArquivoRSE, value)) return;
                __IdArquivoRSE = value;
                OnPropertyChanged(NomesDePropriedades.IdArquivoRSE);
            }
        }

        /// <summary>
        /// Joins the distinct non-null storage location names of the items with ", ". Items named
        /// A, B, A and null give "A, B", and no items give an empty string.
        /// </summary>
        public string NomeDoLocalDeArmazenagem
        {
            get
            {
                string nome = string.Empty;
                // Distinct uses default string equality, so names that differ only in letter case
                // are listed separately.
                foreach (string item in Itens.Where(item => item.NomeDoLocalDeArmazenagem != null).Select(item => item.NomeDoLocalDeArmazenagem).Distinct().ToList())
                {
                    nome += (nome.Length > 0 ? ", " : "") + item;
                }
                return nome;
            }
        }

        /// <summary>
        /// Joins the distinct purchase order ids and skips null and 0, so ids 5, 5, 7 and 0 give
        /// "5, 7".
        /// </summary>
        public string NumerosDasOrdensDeCompra
        {
            get
            {
                string numeros = string.Empty;
                foreach (int? item in Itens.Where(item => item.IdOrdemDeCompra.HasValue && item.IdOrdemDeCompra != 0).Select(item => item.IdOrdemDeCompra).Distinct().ToList())
                {
                    numeros += (numeros.Length > 0 ? ", " : "") + Convert.ToString(item);
                }
                return numeros;
            }
        }

        /// <summary>
        /// Uses the same joining for order numbers, skipping null and empty strings; strings made
        /// only of spaces are kept.
        /// </summary>
        public string NumerosDosPedidos
        {
            get
            {
                string numeros = string.Empty;
                foreach (string item in Itens.Where(item => !String.IsNullOrEmpty(item.NumeroDoPedido)).Select(item => item.NumeroDoPedido).Distinct().ToList())
                {
                    numeros += (numeros.Length > 0 ? ", " : "") + item;
                }
                return numeros;
            }
        }

        /// <summary>
        /// Amount still to send to the financial side. A net value of 1000 with 400 already
        /// integrated gives 600, and the result turns negative if more than the net value was
        /// integrated.
        /// </summary>
        public decimal SaldoAIntegrarComFinanceiro
        {
            get { return ValorLiquido - ValorIntegrado; }
        }

        /// <summary>
        /// Chooses the mask by length alone: 14 characters get the CNPJ mask, 11 the CPF mask, and
        /// null, empty or any other length give an empty string. A value stored with punctuation
        /// has another length and so falls into the empty case.
        /// </summary>
        public string CnpjCpfFormatadoDoFornecedor
        {
            get
            {
                if (String.IsNullOrEmpty(__CnpjCpfDoFornecedor)) return String.Empty;
                if (__CnpjCpfDoFornecedor.Length == 14) return __CnpjCpfDoFornecedor.Formatted("##.###.###/####-##");
                else if (__CnpjCpfDoFornecedor.Length == 11) return __CnpjCpfDoFornecedor.Formatted("###.###.###-##");
                else return String.Empty;
            }
        }

        /// <summary>
        /// The mask has eleven groups of four, 44 positions in all. The key's length is not checked
        /// here.
        /// </summary>
        public string ChaveDeAcessoFormatada
        {
            get
            {
                if (String.IsNullOrEmpty(__ChaveDeAcesso)) return String.Empty;
                return __ChaveDeAcesso.Formatted("#### #### #### #### #### #### #### #### #### #### ####");
            }
        }

        /// <summary>
        /// Reads the Empresa object, which is not serialized, so a deserialized instance shows an
        /// empty name until Empresa is assigned again.
        /// </summary>
        public string NomeDaEmpresa
        {
            get
            {
                if (Empresa == null) return String.Empty;
                return Empresa.RazaoSocial;
            }
        }

        /// <summary>
        /// Sums the item discounts, for example 10 and 5.5 give 15.5. A null or empty list gives 0.
        /// </summary>
        public decimal ValorTotalDosDescontos
        {
            get
            {
                if (Itens != null && Itens.Any()) return Itens.Sum(i => i.ValorDesconto);
                return 0M;
            }
        }

        /// <summary>
        /// Tests the item-level link IdItemDeOrdemDeCompra, not IdOrdemDeCompra. A null list gives
        /// false.
        /// </summary>
        public bool PossuiVinculoComOrdemDeCompra
        {
            get
            {
                if (Itens != null) return Itens.Any(i => i.IdItemDeOrdemDeCompra.HasValue);
                return false;
            }
        }

        /// <summary>
        /// True when any item carries an IdCliente. A null or empty list gives false.
        /// </summary>
        public bool PossuiVinculoComClienteDORNEVO
        {
            get { return Itens != null && Itens.Any(i => i.IdCliente != null); }
        }

        /// <summary>
        /// Items whose Destino is one of the two fixed-asset maintenance texts and that point to an
        /// asset item. The texts must match exactly the literals that AtribuiDestino and
        /// Item.Valida compare against.
        /// </summary>
        public List<Item> ManutencoesDeAtivoFixo
        {
            get { return Itens.Where(i => (i.Destino == "Manutenção corretiva de ativo fixo" || i.Destino == "Manutenção preventiva de ativo fixo") && i.IdItemDeImobilizado != null).ToList(); }
        }

        /// <summary>
        /// Flattens the classification lines of all items into one new list and skips items with no
        /// classification or no lines. A null Itens gives an empty list. ValorClassificado sums
        /// from it.
        /// </summary>
        public List<ClassificacaoContabilDTO.Item> ItensDaClassificacaoContabil
        {
            get
            {
                List<ClassificacaoContabilDTO.Item> itensDaClassificacaoContabil = new List<ClassificacaoContabilDTO.Item>();
                if (Itens == null) return itensDaClassificacaoContabil;
                foreach (Item item in Itens)
                {
                    if (item.ClassificacaoContabil != null && item.ClassificacaoContabil.Itens != null && item.ClassificacaoContabil.Itens.Any())
                    {
                        itensDaClassificacaoContabil.AddRange(item.ClassificacaoContabil.Itens);
                    }
                }
                return itensDaClassificacaoContabil;
            }
        }

        /// <summary>
        /// Adds up only items that have both a UnidadeDeMedida object and a kg conversion factor;
        /// the others add nothing. That object is not serialized, so on a deserialized instance
        /// items carrying only IdUnidade add nothing until their unit objects are assigned.
        /// </summary>
        public int PesoLiquido
        {
            get
            {
                decimal pesoLiquido = 0;
                foreach (Item item in Itens)
                {
                    if (item.UnidadeDeMedida != null && item.UnidadeDeMedida.FatorDeConversaoParaKg != null)
                    {
                        // The weights are added with their fractions and the total is truncated to
                        // whole kilograms once. For example, 2.6 kg and 2.6 kg give 5. PesoEmKg
                        // instead rounds to two decimal places.
                        pesoLiquido += item.Quantidade * item.UnidadeDeMedida.FatorDeConversaoParaKg.Value;
                    }
                }
                return (int)pesoLiquido;
            }
        }

        /// <summary>
        /// Sums only classification lines that have an account id. Lines of 300 with an account and
        /// 200 without give 300.
        /// </summary>
        public decimal ValorClassificado
        {
            get { return ItensDaClassificacaoContabil.Where(i => i.IdContaContabil.HasValue).Sum(i => i.Valor); }
        }

        /// <summary>
        /// True when any item's purchase order currency id is set and differs from 1, the same test
        /// CalculaValorEmMoedaEstrangeira uses. Itens must not be null.
        /// </summary>
        public bool PossuiVinculoComOrdensDeCompraEmMoedaEstrangeira
        {
            get { return Itens.Any(i => i.IdMoedaDaOrdemDeCompra != null && i.IdMoedaDaOrdemDeCompra.Value != 1); }
        }

        /// <summary>
        /// Looked up again on each read. ValorReembolsavel and CarregaClassificacoesContabeis both
        /// handle a null result.
        /// </summary>
        public TipoDeEntradaVO TipoDeEntrada
        {
            get { return TipoDeEntradaVO.Tipo(IdTipoDeEntrada); }
        }

        /// <summary>
        /// Sums the items' non-reimbursable parts. Itens must not be null.
        /// </summary>
        public decimal ValorNaoReembolsavel
        {
            get { return Itens.Sum(i => i.ValorNaoReembolsavel); }
        }

        /// <summary>
        /// Depends on the entry type. For fleet-management reimbursable expenses, net value 900
        /// with discounts 100 and a non-reimbursable part of 50 gives 950, so the discounts are
        /// added back. For plain reimbursable expenses the same figures give 850. Any other type,
        /// or an unknown one, gives 0.
        /// </summary>
        public decimal ValorReembolsavel
        {
            get
            {
                if (TipoDeEntrada == null) return 0M;
                if (TipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas) return ValorLiquido + ValorTotalDosDescontos - ValorNaoReembolsavel;
                else if (TipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveis) return ValorLiquido - ValorNaoReembolsavel;
                else return 0M;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Checks the header and then every item, appending one line per violation, and throws one
        /// Exception listing them all. It returns normally when nothing is wrong. The units and the
        /// horimeter flag are only passed on to Item.Valida.
        /// </summary>
        public void Valida(IEnumerable<UnidadeDeMedidaDTO> unidadesDeMedida, Boolean horimetroOdometroObrigatorio)
        {
            StringBuilder mensagem = new StringBuilder();

            // The accepted year window moves with the current date: in year Y, years Y-100 through
            // Y+100 pass.
            int anoMinimo = DateTime.Today.Year - 100;
            int anoMaximo = DateTime.Today.Year + 100;
            if (DataDeEntrada.Year < anoMinimo || DataDeEntrada.Year > anoMaximo) mensagem.AppendLine("Data de entrada inválida!");
            // DateTime.Today is midnight of the current day, so a value on today's date with a
            // time later than midnight also meets this test.
            if (DataDeEntrada > DateTime.Today) mensagem.AppendLine("A data de entrada não pode estar no futuro!");

            if (DataDeEmissao.Year < anoMinimo || DataDeEmissao.Year > anoMaximo) mensagem.AppendLine("Data de emissão inválida!");
            if (DataDeEmissao > DateTime.Today) mensagem.AppendLine("A data de emissão não pode estar no futuro!");

            // The due date is optional. When present, only its year range is checked.
            if (DataDeVencimento.HasValue)
            {
                if (DataDeVencimento.Value.Year < anoMinimo || DataDeVencimento.Value.Year > anoMaximo) mensagem.AppendLine("Data de vencimento inválida!");
            }

            // A number of 0, or a series that is null, empty or only spaces, produces one shared
            // message for both fields.
            if (NumeroNotaFiscal == 0 || String.IsNullOrEmpty(SerieNotaFiscal) || SerieNotaFiscal.Trim().Length == 0) mensagem.AppendLine("É necessário informar o número e série da nota fiscal!");

            if (IdTipoDeEntrada == 0) mensagem.AppendLine("Tipo de entrada não informado!");

            if (IdFornecedor == 0) mensagem.AppendLine("Fornecedor não informado!");

            // Null and 0 both mean no recipient company; 0 is what the Empresa setter writes when
            // the company is cleared.
            if (!IdEmpresa.HasValue || IdEmpresa.Value == 0) mensagem.AppendLine("Destinatário não informado!");

            // Only a total of exactly zero is rejected here.
            if (ValorLiquido == 0M) mensagem.AppendLine("O valor total da nota não pode ser zero!");

            // Each item is validated on its own and any exception it throws is caught, so one bad
            // item does not stop the rest from being checked.
            for (int i = 0; i < Itens.Count; i++)
            {
                try
                {
                    Itens[i].Valida(unidadesDeMedida, horimetroOdometroObrigatorio);
                }
                catch (Exception e)
                {
                    // The item's message is split on line feeds, empty pieces are dropped, and
                    // each line gets the item's 1-based position. The item at index 1 with two
                    // problems adds two lines that start with "Item 2: ".
                    string[] erros = e.Message.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string erro in erros)
                    {
                        mensagem.AppendLine(String.Format("Item {0}: {1}", i + 1, erro));
                    }
                }
            }

            // Distinct names of the stock products marked as needing weighing. If there are any
            // and Pesagem is null, one message names them through FromList with ", " as separator.
            List<string> itensDeEstoqueComPesagemObrigatoria = Itens.Where(i => i.ItemDeEstoque != null && i.ItemDeEstoque.PesagemObrigatoria).Select(i => i.ItemDeEstoque.Nome).Distinct().ToList();
            if (itensDeEstoqueComPesagemObrigatoria.Any() && Pesagem == null)
            {
                string nomeDosItens = itensDeEstoqueComPesagemObrigatoria.FromList(", ");
                mensagem.AppendLine(String.Format("A pesagem de {0} é obrigatória!", nomeDosItens));
            }

            // Reached only after every check, so the caller gets all messages at once.
            if (mensagem.Length > 0) throw new Exception(mensagem.ToString());
        }

        /// <summary>
        /// Brings each item's net value up to date, sums the gross and net item values into the
        /// header, derives the invoice's net value, then sets each item's freight share and final
        /// net value. Itens must be assigned.
        /// </summary>
        public void Calcula()
        {
            // Each item's net value is brought up to date first, so the header sums below and the
            // freight shares in the loop see the item's current taxes, charges and discount.
            foreach (Item item in Itens) item.CalculaValorLiquido();
            // Gross total of the items before taxes, charges and discounts.
            ValorTotalDosProdutos = Itens.Select(item => item.Valor).Sum();
            ValorLiquidoDosItens = Itens.Select(item => item.ValorLiquido).Sum();

            // With item net values of 600 and 400, a discount of 50 and withholdings of 30, the
            // result is 1000 - 50 - 30 = 920.
            ValorLiquido = ValorLiquidoDosItens - ValorDoDesconto - ValorTotalDasRetencoes;

            foreach (Item item in Itens)
            {
                // A zero invoice net value, for example a discount equal to the items' net total,
                // zeroes every tax, charge, net and freight value of each item.
                // ValorTotalDosProdutos and ValorLiquidoDosItens were summed before this and keep
                // their earlier totals.
                if (ValorLiquido == 0M)
                {
                    item.ValorIcms = 0M;
                    item.ValorIcmsSt = 0M;
                    item.ValorIpi = 0M;
                    item.ValorFrete = 0M;
                    item.ValorSeguro = 0M;
                    item.ValorOutrasDespesas = 0M;
                    item.ValorLiquido = 0M;
                    item.ValorFinalLiquido = 0M;
                    item.ValorRateioFrete = 0M;
                }
                else
                {
                    // Without a transport document the item gets no freight and its final value
                    // equals its net value.
                    if (ConhecimentoDeTransporte == null)
                    {
                        item.ValorRateioFrete = 0M;
                        item.ValorFinalLiquido = item.ValorLiquido;
                    }
                    else
                    {
                        // The item's share of the items' net total. Items of 300 and 700 with
                        // freight of 100 get 30 and 70.
                        decimal participacao = item.ValorLiquido / ValorLiquidoDosItens;
                        item.ValorRateioFrete = Math.Round(ConhecimentoDeTransporte.ValorTotalLiquido * participacao, 2);
                        item.ValorFinalLiquido = item.ValorLiquido + item.ValorRateioFrete;
                    }
                }
            }

            // Rounding each share to two places can leave the shares a cent or so away from the
            // freight total. The remainder goes to the last item so that the item shares always
            // add up exactly to ConhecimentoDeTransporte.ValorTotalLiquido. A note whose net value
            // is zero spreads no freight, so it gets no remainder either.
            if (Itens.Any() && ConhecimentoDeTransporte != null && ValorLiquido != 0M)
            {
                // Three equal items with freight of 100 each get 33.33, which adds up to 99.99, so
                // the last item gets the remaining 0.01 and becomes 33.34.
                decimal somaDosRateios = Itens.Select(item => item.ValorRateioFrete).Sum();
                decimal diferenca = ConhecimentoDeTransporte.ValorTotalLiquido - somaDosRateios;
                Item itemDoRateio = Itens.Last();
                if (diferenca != 0M)
                {
                    // Only the remainder is added, not the whole share. The last item's
                    // ValorAcrescimosEDescontos receives it as well, but CalculaValorLiquido
                    // rebuilds that field from its parts, so the next Calcula drops the adjustment
                    // and then applies a new one.
                    itemDoRateio.ValorRateioFrete += diferenca;
                    itemDoRateio.ValorAcrescimosEDescontos += diferenca;
                    itemDoRateio.ValorFinalLiquido += diferenca;
                }
            }
        }

        /// <summary>
        /// Recomputes each withholding from ValorDaBaseDeCalculoDasRetencoes and then the totals.
        /// Calcula is not called here, so ValorLiquido keeps the old withholdings until Calcula
        /// runs again.
        /// </summary>
        public void CalculaValoresDasRetencoes()
        {
            // O bloco abaixo desativa o evento ListChanged para não provocar o recálculo do valor da nota
            Retencoes.RaiseListChangedEvents = false;
            foreach (Retencao retencao in Retencoes)
            {
                // With a base of 1000, a withholding of 1.5 percent becomes 15.00.
                retencao.CalculaValor(ValorDaBaseDeCalculoDasRetencoes);
            }
            // Notifications are switched back on before the totals are written, so the total
            // setters raise their changes as usual.
            Retencoes.RaiseListChangedEvents = true;
            CalculaTotalDasRetencoes();
        }

        /// <summary>
        /// The percentages are simply added, so 1.5 and 3 give 4.5. With no withholdings both
        /// totals are 0.
        /// </summary>
        public void CalculaTotalDasRetencoes()
        {
            PercentagemTotalDasRetencoes = Retencoes.Sum(r => r.Percentagem);
            ValorTotalDasRetencoes = Retencoes.Sum(r => r.Valor);
        }

        /// <summary>
        /// Returns a plain List of new objects made by Retencao.Clone, so editing them leaves the
        /// entries in Retencoes untouched.
        /// </summary>
        public List<Retencao> ClonaRetencoes()
        {
            List<Retencao> retencoes = new List<Retencao>();
            foreach (Retencao retencao in Retencoes)
            {
                retencoes.Add(retencao.Clone());
            }
            return retencoes;
        }

        /// <summary>
        /// The resulting order follows nomesDosImpostos. Existing withholdings whose tax is not
        /// named are dropped, named ones keep their percentage and value, and unknown names get an
        /// empty entry. A name given twice puts the same instance in the list twice. Names are
        /// compared exactly, including letter case.
        /// </summary>
        public void MergeRetencoes(IEnumerable<string> nomesDosImpostos)
        {
            // Criar uma cópia da lista de retenções
            List<Retencao> copiaDasRetencoes = Retencoes.ToList();
            // Limpa todas as retenções
            Retencoes.ClearAll();
            // Para cada imposto informado
            foreach (string nomeDoImposto in nomesDosImpostos)
            {
                // Pesquisa a retenção correspondente na lista (backup)
                Retencao retencao = copiaDasRetencoes.Where(r => r.NomeDoImposto == nomeDoImposto).FirstOrDefault();
                // Caso não exista a retenção na lista (backup) cria uma retenção vazia com o nome do imposto
                if (retencao == null)
                {
                    // A new entry starts with percentage, value, Id and IdNota all at their
                    // defaults of 0.
                    retencao = new Retencao();
                    retencao.NomeDoImposto = nomeDoImposto;
                }
                // Adiciona a retenção na lista atual
                Retencoes.Add(retencao);
            }
        }

        /// <summary>
        /// First withholding with exactly this tax name, or null when there is none.
        /// </summary>
        public Retencao ExtraiRetencao(string nomeDoImposto)
        {
            return Retencoes.Where(r => r.NomeDoImposto == nomeDoImposto).FirstOrDefault();
        }

        /// <summary>
        /// Returns the items at the given positions, in the order given, as the list's own objects
        /// rather than copies. A repeated position repeats the same Item, and a null argument gives
        /// an empty list.
        /// </summary>
        public List<Item> ExtraiItens(IEnumerable<int> indices)
        {
            List<Item> itens = new List<Item>();
            if (indices == null) return itens;
            foreach (int indice in indices)
            {
                itens.Add(Itens[indice]);
            }
            return itens;
        }

        public void CarregaClassificacoesContabeis()
        {
            // Automatic-debit entries get no classification from this method, so their items keep
            // whatever ClassificacaoContabil they already had. An unset entry type is classified.
            if (TipoDeEntrada != null && TipoDeEntrada.IsDebitoAutomatico) return;
            // Every classification below gets IdEmpresa, or 0 when it is null.
            ClassificacaoContabilFactory factory = new ClassificacaoContabilFactory();
            // Without an accounting entry every item, including those sent to stock, gets a new
            // classification for its net value, which replaces any it had.
            if (LancamentoContabil == null)
            {
                foreach (Item item in Itens)
                {
                    item.ClassificacaoContabil = factory.CriaClassificacao(IdEmpresa.GetValueOrDefault(), item.ValorLiquido);
                }
                return;
            }
            // Debit entries tied to one item through IdVinculo with the link type "Item NF
            // Fornecedor", grouped by that id. Entries without ValorDebito are ignored throughout
            // this method.
            var partidasVinculadasPorItem = LancamentoContabil.Partidas.Where(p => p.ValorDebito.HasValue && p.TipoDeVinculo == "Item NF Fornecedor" && p.IdVinculo.HasValue).ToLookup(p => p.IdVinculo);
            // Debit entries with no link at all, whatever their link type. They form a pool that
            // the loop below consumes.
            List<LancamentoContabilDTO.Partida> partidasNaoVinculadasPorItem = LancamentoContabil.Partidas.Where(p => p.ValorDebito.HasValue && p.IdVinculo == null).ToList();
            foreach (Item item in Itens)
            {
                // Items sent to stock keep their current classification at this stage, but they
                // can still be picked up by the fallback after the loop if they have none.
                if (item.Destino == "Estoque") continue;
                // An item with linked entries is classified from all of them, and the pool is left
                // alone.
                if (partidasVinculadasPorItem.Contains(item.Id))
                {
                    IEnumerable<LancamentoContabilDTO.Partida> partidas = partidasVinculadasPorItem[item.Id];
                    item.ClassificacaoContabil = factory.Cria(IdEmpresa.GetValueOrDefault(), partidas);
                }
                else
                {
                    // Takes the first pooled entry whose debit equals the item's net or gross
                    // value and removes it, so no later item can match the same entry.
                    LancamentoContabilDTO.Partida partida = partidasNaoVinculadasPorItem.FirstOrDefault(d => d.ValorDebito.Value == item.ValorLiquido || d.ValorDebito.Value == item.Valor);
                    if (partida != null)
                    {
                        item.ClassificacaoContabil = factory.Cria(IdEmpresa.GetValueOrDefault(), partida);
                        partidasNaoVinculadasPorItem.Remove(partida);
                    }
                    else if (partidasNaoVinculadasPorItem.Sum(d => d.ValorDebito.Value) == item.ValorLiquido)
                    {
                        // When no single entry matches but the whole pool adds up to the item's
                        // net value, the item takes every entry. Entries of 300 and 200 with an
                        // item net value of 500 go to that item, and the pool is emptied.
                        item.ClassificacaoContabil = factory.Cria(IdEmpresa.GetValueOrDefault(), partidasNaoVinculadasPorItem);
                        partidasNaoVinculadasPorItem.Clear();
                    }
                }
            }
            // Items still without a classification, including those sent to stock, are handled
            // only in one case: exactly one pooled entry is left and its debit equals their
            // combined net value. Otherwise they stay unclassified.
            List<Item> itensRestantes = Itens.Where(i => i.ClassificacaoContabil == null).ToList();
            if (!itensRestantes.Any()) return;
            if (!partidasNaoVinculadasPorItem.Any()) return;
            if (partidasNaoVinculadasPorItem.Count > 1) return;
            if (partidasNaoVinculadasPorItem.First().ValorDebito.Value != itensRestantes.Sum(i => i.ValorLiquido)) return;
            foreach (Item item in itensRestantes)
            {
                // Each remaining item gets a classification from the same entry, scaled to its own
                // net value. One entry of 1000 with items of 600 and 400 gives classifications of
                // 600 and 400.
                item.ClassificacaoContabil = factory.Cria(IdEmpresa.GetValueOrDefault(), partidasNaoVinculadasPorItem.First(), item.ValorLiquido);
            }
        }

        /// <summary>
        /// Fills ValorLiquidoEmMoedaEstrangeira for items linked to a foreign-currency purchase
        /// order. It converts the item's quantity into the order's unit and multiplies by the
        /// order's average unit price.
        /// </summary>
        public void CalculaValorEmMoedaEstrangeira(IEnumerable<UnidadeDeMedidaDTO> unidadesDeMedida)
        {
            // Keys the units by Id; ToDictionary throws ArgumentException if two units share an
            // Id.
            Dictionary<int, UnidadeDeMedidaDTO> unidades = unidadesDeMedida.ToDictionary(u => u.Id);
            foreach (Item item in Itens)
            {
                // Only items linked to a purchase order in a currency other than Id 1 are
                // converted; an order with no currency is not foreign, as in
                // PossuiVinculoComOrdensDeCompraEmMoedaEstrangeira. Items that fail the test keep
                // their earlier foreign value.
                if (item.IdUnidade.HasValue && item.IdUnidadeDeMedidaDaOrdemDeCompra.HasValue && item.IdMoedaDaOrdemDeCompra != null && item.IdMoedaDaOrdemDeCompra.Value != 1)
                {
                    // An item that passed the test above but whose unit is missing from the
                    // supplied units stops the whole method with an exception, and items after it
                    // are left unconverted.
                    if (item.IdUnidade == null || !unidades.ContainsKey(item.IdUnidade.Value)) throw new Exception("Unidade de medida do item da nota não encontrada!");
                    UnidadeDeMedidaDTO unidadeDeMedida = unidades[item.IdUnidade.Value];
                    // The same rule holds for the purchase order's unit.
                    if (item.IdUnidadeDeMedidaDaOrdemDeCompra == null || !unidades.ContainsKey(item.IdUnidadeDeMedidaDaOrdemDeCompra.Value)) throw new Exception("Unidade de medida do item da ordem de compra não encontrada!");
                    UnidadeDeMedidaDTO unidadeDeMedidaDaOrdemDeCompra = unidades[item.IdUnidadeDeMedidaDaOrdemDeCompra.Value];
                    // A target multiple of zero would divide by zero in
                    // CalculaQuantidadeEquivalente, so such items are skipped and keep their
                    // earlier value.
                    if (unidadeDeMedidaDaOrdemDeCompra.Multiplo == 0M) continue;
                    // Ten units with a multiple of 12 in an order unit with a multiple of 6 give
                    // 20. At an average order price of 2.5 the foreign value is 50.
                    decimal quantidadeEquivalente = item.CalculaQuantidadeEquivalente(unidadeDeMedida, unidadeDeMedidaDaOrdemDeCompra);
                    item.ValorLiquidoEmMoedaEstrangeira = item.CalculaValorEmMoedaEstrangeira(quantidadeEquivalente);
                }
            }
        }

        /// <summary>
        /// Calls SuprimeItens on each item classification that has lines, and skips items without
        /// one. A null or empty Itens returns at once.
        /// </summary>
        public void SuprimeDebitos()
        {
            if (Itens == null || !Itens.Any()) return;
            foreach (Item item in Itens)
            {
                if (item.ClassificacaoContabil != null && item.ClassificacaoContabil.Itens != null && item.ClassificacaoContabil.Itens.Any())
                {
                    item.ClassificacaoContabil.SuprimeItens();
                }
            }
        }

        /// <summary>
        /// Sets the same destination on every item and clears the fields that belong to other
        /// destinations. "Estoque" keeps the storage location and clears the asset fields. Either
        /// maintenance text keeps the asset fields and clears the location. Any other text clears
        /// both, and the horimeter reading becomes 0.
        /// </summary>
        public void AtribuiDestino(String destino)
        {
            foreach (Item item in Itens)
            {
                item.Destino = destino;
                if (destino != "Estoque")
                {
                    item.IdLocalDeArmazenagem = null;
                    item.NomeDoLocalDeArmazenagem = null;
                }
                if (destino != "Manutenção corretiva de ativo fixo" && destino != "Manutenção preventiva de ativo fixo")
                {
                    item.IdItemDeImobilizado = null;
                    item.DescricaoDeItemDeImobilizado = null;
                    item.Especialidade = null;
                    item.LeituraHorimetro = 0M;
                    item.CodigoDeFrota = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// One invoice line. Its gross value comes from quantity and unit price, and its net value
        /// adds IPI, ICMS ST, freight, insurance and other charges and subtracts the discount. The
        /// invoice's Calcula sets its freight share and final net value. The stock product and unit
        /// objects are kept only locally, with their ids serialized, and Valida applies rules that
        /// depend on Destino.
        /// </summary>
        [DataContract(Name = "DC011")]
        public class Item : BusinessObjectBase
        {

            #region Membros

            /// <summary>
            /// Neither object is serialized. Their setters copy the object's Id into IdItem or
            /// IdUnidade, which are.
            /// </summary>
            ItemDeEstoqueDTO itemDeEstoque;
            UnidadeDeMedidaDTO unidadeDeMedida;
            int __Id;
            byte[] __TimeStamp;
            int __IdNota;
            int? __IdItem;
            int? __IdUnidade;
            decimal __Quantidade;
            decimal __QuantidadeDescontos;
            decimal __QuantidadeLiquida;
            decimal __Valor;
            decimal __ValorUnitario;
            /// <summary>
            /// The public names differ from several backing fields: this one backs
            /// IdItemDeOrdemDeCompra, __IdLocalDeEstoque backs IdLocalDeArmazenagem and __IdMoeda
            /// backs IdMoedaDaOrdemDeCompra.
            /// </summary>
            int? __IdItemDaOrdemDeCompra;
            int? __IdLocalDeEstoque;
            string __Especificacoes;
            decimal __ValorDesconto;
            decimal __ValorLiquido;
            string __Destino;
            decimal __ValorFinalLiquido;
            decimal __ValorRateioFrete;
            int? __IdItemDoImobilizado;
            decimal __LeituraHorimetro;
            string __Especialidade;
            decimal __ValorIcms;
            decimal __ValorIcmsSt;
            decimal __ValorIpi;
            decimal __ValorFrete;
            decimal __ValorSeguro;
            decimal __ValorOutrasDespesas;
            decimal __ValorAcrescimosEDescontos;
            int? __CfopSaida;
            int? __CfopEntrada;
            bool __GeraCreditoIcms;
            bool __GeraCreditoIcmsSt;
            bool __GeraCreditoIpi;
            string __CodigoDeFrota;
            string __DescricaoDeItemDeImobilizado;
            string __UnidadeDeTrabalho;
            int? __IdOrdemDeCompra;
            string __NomeDoLocalDeEstoque;
            string __NumeroESerieDaNotaFiscal;
            DateTime __DataDaNotaFiscal;
            int? __IdMoeda;
            decimal __ValorUnitarioMedio;
            decimal? __ValorLiquidoEmMoedaEstrangeira;
            string __NumeroDoPedido;
            int? __IdCliente;
            int? __IdUnidadeDeMedidaDaOrdemDeCompra;
            ClassificacaoContabilDTO __ClassificacaoContabil;
            decimal __ValorNaoReembolsavel;
            string __GTINDoProduto;

            #endregion

            #region Propriedades

            [DataMember(Name = "A")]
            public int Id
            {
                get { return __Id; }
                set
                {
                    if (__Id == value) return;
                    __Id = value;
                    OnPropertyChanged(NomesDePropriedades.Id);
                }
            }

            /// <summary>
            /// Compared by reference like the header's TimeStamp, so a new array with the same
            /// bytes counts as a change.
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp
            {
                get { return __TimeStamp; }
                set
                {
                    if (object.Equals(__TimeStamp, value)) return;
                    __TimeStamp = value;
                    OnPropertyChanged(NomesDePropriedades.TimeStamp);
                }
            }

            [DataMember(Name = "C")]
            public int IdNota
            {
                get { return __IdNota; }
                set
                {
                    if (__IdNota == value) return;
                    __IdNota = value;
                    OnPropertyChanged(NomesDePropriedades.IdNota);
                }
            }

            /// <summary>
            /// Written by the ItemDeEstoque setter. Assigning it directly does not load or clear
            /// ItemDeEstoque.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? IdItem
            {
                get { return __IdItem; }
                set
                {
                    if (Nullable.Equals(__IdItem, value)) return;
                    __IdItem = value;
                    OnPropertyChanged(NomesDePropriedades.IdItem);
                }
            }

            /// <summary>
            /// Written by the UnidadeDeMedida setter. Assigning it directly leaves UnidadeDeMedida
            /// unchanged, and PesoEmKg keeps reading the object.
            /// </summary>
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int? IdUnidade
            {
                get { return __IdUnidade; }
                set
                {
                    if (Nullable.Equals(__IdUnidade, value)) return;
                    __IdUnidade = value;
                    OnPropertyChanged(NomesDePropriedades.IdUnidade);
                }
            }

            /// <summary>
            /// Also announces PesoEmKg. Valor is not recomputed; CalculaValor must be called.
            /// </summary>
            [DataMember(Name = "F")]
            public decimal Quantidade
            {
                get { return __Quantidade; }
                set
                {
                    if (System.Decimal.Equals(__Quantidade, value)) return;
                    __Quantidade = value;
                    OnPropertyChanged(NomesDePropriedades.PesoEmKg);
                    OnPropertyChanged(NomesDePropriedades.Quantidade);
                }
            }

            [DataMember(Name = "F1")]
            public decimal QuantidadeDescontos
            {
                get { return __QuantidadeDescontos; }
                set
                {
                    if (Decimal.Equals(__QuantidadeDescontos, value)) return;
                    __QuantidadeDescontos = value;
                    OnPropertyChanged(NomesDePropriedades.QuantidadeDescontos);
                }
            }

            [DataMember(Name = "F2")]
            public decimal QuantidadeLiquida
            {
                get { return __QuantidadeLiquida; }
                set
                {
                    if (Decimal.Equals(__QuantidadeLiquida, value)) return;
                    __QuantidadeLiquida = value;
                    OnPropertyChanged(NomesDePropriedades.QuantidadeLiquida);
                }
            }

            /// <summary>
            /// Gross value, set directly or by CalculaValor. CalculaValorLiquido starts from it.
            /// </summary>
            [DataMember(Name = "G")]
            public decimal Valor
            {
                get { return __Valor; }
                set
                {
                    if (Decimal.Equals(__Valor, value)) return;
                    __Valor = value;
                    OnPropertyChanged(NomesDePropriedades.Valor);
                }
            }

            [DataMember(Name = "H")]
            public decimal ValorUnitario
            {
                get { return __ValorUnitario; }
                set
                {
                    if (Decimal.Equals(__ValorUnitario, value)) return;
                    __ValorUnitario = value;
                    OnPropertyChanged(NomesDePropriedades.ValorUnitario);
                }
            }

            /// <summary>
            /// PossuiVinculoComOrdemDeCompra on the invoice tests this link.
            /// </summary>
            [DataMember(Name = "I")]
            public int? IdItemDeOrdemDeCompra
            {
                get { return __IdItemDaOrdemDeCompra; }
                set
                {
                    if (Nullable.Equals(__IdItemDaOrdemDeCompra, value)) return;
                    __IdItemDaOrdemDeCompra = value;
                    OnPropertyChanged(NomesDePropriedades.IdItemDeOrdemDeCompra);
                }
            }

            /// <summary>
            /// Required when Destino is "Estoque". AtribuiDestino clears it for every other
            /// destination.
            /// </summary>
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int? IdLocalDeArmazenagem
            {
                get { return __IdLocalDeEstoque; }
                set
                {
                    if (Nullable.Equals(__IdLocalDeEstoque, value)) return;
                    __IdLocalDeEstoque = value;
                    OnPropertyChanged(NomesDePropriedades.IdLocalDeArmazenagem);
                }
            }

            [DataMember(Name = "K")]
            public string Especificacoes
            {
                get { return __Especificacoes; }
                set
                {
                    if (String.Equals(__Especificacoes, value)) return;
                    __Especificacoes = value;
                    OnPropertyChanged(NomesDePropriedades.Especificacoes);
                }
            }

            [DataMember(Name = "L")]
            public decimal ValorDesconto
            {
                get { return __ValorDesconto; }
                set
                {
                    if (Decimal.Equals(__ValorDesconto, value)) return;
                    __ValorDesconto = value;
                    OnPropertyChanged(NomesDePropriedades.ValorDesconto);
                }
            }

            /// <summary>
            /// Normally written by CalculaValorLiquido. The invoice's Calcula sets it to 0 when the
            /// invoice's net value is zero.
            /// </summary>
            [DataMember(Name = "M")]
            public decimal ValorLiquido
            {
                get { return __ValorLiquido; }
                set
                {
                    if (Decimal.Equals(__ValorLiquido, value)) return;
                    __ValorLiquido = value;
                    OnPropertyChanged(NomesDePropriedades.ValorLiquido);
                }
            }

            /// <summary>
            /// Free text compared against the exact literals "Estoque" and the two fixed-asset
            /// maintenance texts. Changing it also announces DescricaoDoDestino.
            /// </summary>
            [DataMember(Name = "N")]
            public string Destino
            {
                get { return __Destino; }
                set
                {
                    if (String.Equals(__Destino, value)) return;
                    __Destino = value;
                    OnPropertyChanged(NomesDePropriedades.DescricaoDoDestino);
                    OnPropertyChanged(NomesDePropriedades.Destino);
                }
            }

            /// <summary>
            /// Net value plus the freight share, written by the invoice's Calcula.
            /// </summary>
            [DataMember(Name = "O")]
            public decimal ValorFinalLiquido
            {
                get { return __ValorFinalLiquido; }
                set
                {
                    if (Decimal.Equals(__ValorFinalLiquido, value)) return;
                    __ValorFinalLiquido = value;
                    OnPropertyChanged(NomesDePropriedades.ValorFinalLiquido);
                }
            }

            /// <summary>
            /// Share of the transport document's freight; the last item also absorbs the rounding
            /// remainder.
            /// </summary>
            [DataMember(Name = "P")]
            public decimal ValorRateioFrete
            {
                get { return __ValorRateioFrete; }
                set
                {
                    if (Decimal.Equals(__ValorRateioFrete, value)) return;
                    __ValorRateioFrete = value;
                    OnPropertyChanged(NomesDePropriedades.ValorRateioFrete);
                }
            }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public int? IdItemDeImobilizado
            {
                get { return __IdItemDoImobilizado; }
                set
                {
                    if (Nullable.Equals(__IdItemDoImobilizado, value)) return;
                    __IdItemDoImobilizado = value;
                    OnPropertyChanged(NomesDePropriedades.IdItemDeImobilizado);
                }
            }

            /// <summary>
            /// Valida treats a reading below 0.1 as missing when a reading is required.
            /// </summary>
            [DataMember(Name = "R")]
            public decimal LeituraHorimetro
            {
                get { return __LeituraHorimetro; }
                set
                {
                    if (Decimal.Equals(__LeituraHorimetro, value)) return;
                    __LeituraHorimetro = value;
                    OnPropertyChanged(NomesDePropriedades.LeituraHorimetro);
                }
            }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public string Especialidade
            {
                get { return __Especialidade; }
                set
                {
                    if (String.Equals(__Especialidade, value)) return;
                    __Especialidade = value;
                    OnPropertyChanged(NomesDePropriedades.Especialidade);
                }
            }

            /// <summary>
            /// Stored and copied, but CalculaValorLiquido does not add it into the net value.
            /// </summary>
            [DataMember(Name = "T")]
            public decimal ValorIcms
            {
                get { return __ValorIcms; }
                set
                {
                    if (Decimal.Equals(__ValorIcms, value)) return;
                    __ValorIcms = value;
                    OnPropertyChanged(NomesDePropriedades.ValorIcms);
                }
            }

            [DataMember(Name = "U")]
            public decimal ValorIcmsSt
            {
                get { return __ValorIcmsSt; }
                set
                {
                    if (Decimal.Equals(__ValorIcmsSt, value)) return;
                    __ValorIcmsSt = value;
                    OnPropertyChanged(NomesDePropriedades.ValorIcmsSt);
                }
            }

            [DataMember(Name = "V")]
            public decimal ValorIpi
            {
                get { return __ValorIpi; }
                set
                {
                    if (Decimal.Equals(__ValorIpi, value)) return;
                    __ValorIpi = value;
                    OnPropertyChanged(NomesDePropriedades.ValorIpi);
                }
            }

            [DataMember(Name = "W")]
            public decimal ValorFrete
            {
                get { return __ValorFrete; }
                set
                {
                    if (Decimal.Equals(__ValorFrete, value)) return;
                    __ValorFrete = value;
                    OnPropertyChanged(NomesDePropriedades.ValorFrete);
                }
            }

            [DataMember(Name = "X")]
            public decimal ValorSeguro
            {
                get { return __ValorSeguro; }
                set
                {
                    if (Decimal.Equals(__ValorSeguro, value)) return;
                    __ValorSeguro = value;
                    OnPropertyChanged(NomesDePropriedades.ValorSeguro);
                }
            }

            [DataMember(Name = "Y")]
            public decimal ValorOutrasDespesas
            {
                get { return __ValorOutrasDespesas; }
                set
                {
                    if (Decimal.Equals(__ValorOutrasDespesas, value)) return;
                    __ValorOutrasDespesas = value;
                    OnPropertyChanged(NomesDePropriedades.ValorOutrasDespesas);
                }
            }

            /// <summary>
            /// Charges minus discount, rebuilt by CalculaValorLiquido. The invoice's Calcula adds
            /// the freight remainder to the last item.
            /// </summary>
            [DataMember(Name = "Z")]
            public decimal ValorAcrescimosEDescontos
            {
                get { return __ValorAcrescimosEDescontos; }
                set
                {
                    if (Decimal.Equals(__ValorAcrescimosEDescontos, value)) return;
                    __ValorAcrescimosEDescontos = value;
                    OnPropertyChanged(NomesDePropriedades.ValorAcrescimosEDescontos);
                }
            }

            [DataMember(Name = "a", EmitDefaultValue = false)]
            public int? CfopSaida
            {
                get { return __CfopSaida; }
                set
                {
                    if (Nullable.Equals(__CfopSaida, value)) return;
                    __CfopSaida = value;
                    OnPropertyChanged(NomesDePropriedades.CfopSaida);
                }
            }

            [DataMember(Name = "b", EmitDefaultValue = false)]
            public int? CfopEntrada
            {
                get { return __CfopEntrada; }
                set
                {
                    if (Nullable.Equals(__CfopEntrada, value)) return;
                    __CfopEntrada = value;
                    OnPropertyChanged(NomesDePropriedades.CfopEntrada);
                }
            }

            [DataMember(Name = "c")]
            public bool GeraCreditoIcms
            {
                get { return __GeraCreditoIcms; }
                set
                {
                    if (__GeraCreditoIcms == value) return;
                    __GeraCreditoIcms = value;
                    OnPropertyChanged(NomesDePropriedades.GeraCreditoIcms);
                }
            }

            [DataMember(Name = "d")]
            public bool GeraCreditoIcmsSt
            {
                get { return __GeraCreditoIcmsSt; }
                set
                {
                    if (__GeraCreditoIcmsSt == value) return;
                    __GeraCreditoIcmsSt = value;
                    OnPropertyChanged(NomesDePropriedades.GeraCreditoIcmsSt);
                }
            }

            [DataMember(Name = "e")]
            public bool GeraCreditoIpi
            {
                get { return __GeraCreditoIpi; }
                set
                {
                    if (__GeraCreditoIpi == value) return;
                    __GeraCreditoIpi = value;
                    OnPropertyChanged(NomesDePropriedades.GeraCreditoIpi);
                }
            }

            [DataMember(Name = "f")]
            public string CodigoDeFrota
            {
                get { return __CodigoDeFrota; }
                set
                {
                    if (String.Equals(__CodigoDeFrota, value)) return;
                    __CodigoDeFrota = value;
                    OnPropertyChanged(NomesDePropriedades.CodigoDeFrota);
                }
            }

            [DataMember(Name = "g", EmitDefaultValue = false)]
            public string DescricaoDeItemDeImobilizado
            {
                get { return __DescricaoDeItemDeImobilizado; }
                set
                {
                    if (String.Equals(__DescricaoDeItemDeImobilizado, value)) return;
                    __DescricaoDeItemDeImobilizado = value;
                    OnPropertyChanged(NomesDePropriedades.DescricaoDeItemDeImobilizado);
                }
            }

            /// <summary>
            /// Only "Hora" and "Km" make Valida ask for a horimeter or odometer reading.
            /// </summary>
            [DataMember(Name = "h", EmitDefaultValue = false)]
            public string UnidadeDeTrabalho
            {
                get { return __UnidadeDeTrabalho; }
                set
                {
                    if (String.Equals(__UnidadeDeTrabalho, value)) return;
                    __UnidadeDeTrabalho = value;
                    OnPropertyChanged(NomesDePropriedades.UnidadeDeTrabalho);
                }
            }

            [DataMember(Name = "i", EmitDefaultValue = false)]
            public int? IdOrdemDeCompra
            {
                get { return __IdOrdemDeCompra; }
                set
                {
                    if (Nullable.Equals(__IdOrdemDeCompra, value)) return;
                    __IdOrdemDeCompra = value;
                    OnPropertyChanged(NomesDePropriedades.IdOrdemDeCompra);
                }
            }

            [DataMember(Name = "j", EmitDefaultValue = false)]
            public string NomeDoLocalDeArmazenagem
            {
                get { return __NomeDoLocalDeEstoque; }
                set
                {
                    if (String.Equals(__NomeDoLocalDeEstoque, value)) return;
                    __NomeDoLocalDeEstoque = value;
                    OnPropertyChanged(NomesDePropriedades.DescricaoDoDestino);
                    OnPropertyChanged(NomesDePropriedades.NomeDoLocalDeArmazenagem);
                }
            }

            [DataMember(Name = "k", EmitDefaultValue = false)]
            public string NumeroESerieDaNotaFiscal
            {
                get { return __NumeroESerieDaNotaFiscal; }
                set
                {
                    if (String.Equals(__NumeroESerieDaNotaFiscal, value)) return;
                    __NumeroESerieDaNotaFiscal = value;
                    OnPropertyChanged(NomesDePropriedades.NumeroESerieDaNotaFiscal);
                }
            }

            /// <summary>
            /// Unlike the header dates, this setter does not relabel the value as UTC.
            /// </summary>
            [DataMember(Name = "l")]
            public DateTime DataDaNotaFiscal
            {
                get { return __DataDaNotaFiscal; }
                set
                {
                    if (DateTime.Equals(__DataDaNotaFiscal, value)) return;
                    __DataDaNotaFiscal = value;
                    OnPropertyChanged(NomesDePropriedades.DataDaNotaFiscal);
                }
            }

            /// <summary>
            /// CalculaValorEmMoedaEstrangeira converts only items whose value here is set and
            /// differs from 1.
            /// </summary>
            [DataMember(Name = "m", EmitDefaultValue = false)]
            public int? IdMoedaDaOrdemDeCompra
            {
                get { return __IdMoeda; }
                set
                {
                    if (Nullable.Equals(__IdMoeda, value)) return;
                    __IdMoeda = value;
                    OnPropertyChanged(NomesDePropriedades.IdMoedaDaOrdemDeCompra);
                }
            }

            /// <summary>
            /// Multiplied by the equivalent quantity to give ValorLiquidoEmMoedaEstrangeira.
            /// </summary>
            [DataMember(Name = "n")]
            public decimal ValorUnitarioMedioDaOrdemDeCompra
            {
                get { return __ValorUnitarioMedio; }
                set
                {
                    if (Decimal.Equals(__ValorUnitarioMedio, value)) return;
                    __ValorUnitarioMedio = value;
                    OnPropertyChanged(NomesDePropriedades.ValorUnitarioMedioDaOrdemDeCompra);
                }
            }

            [DataMember(Name = "o", EmitDefaultValue = false)]
            public decimal? ValorLiquidoEmMoedaEstrangeira
            {
                get { return __ValorLiquidoEmMoedaEstrangeira; }
                set
                {
                    if (Nullable.Equals(__ValorLiquidoEmMoedaEstrangeira, value)) return;
                    __ValorLiquidoEmMoedaEstrangeira = value;
                    OnPropertyChanged(NomesDePropriedades.ValorLiquidoEmMoedaEstrangeira);
                }
            }

            [DataMember(Name = "p", EmitDefaultValue = false)]
            public string NumeroDoPedido
            {
                get { return __NumeroDoPedido; }
                set
                {
                    if (String.Equals(__NumeroDoPedido, value)) return;
                    __NumeroDoPedido = value;
                    OnPropertyChanged(NomesDePropriedades.NumeroDoPedido);
                }
            }

            [DataMember(Name = "q", EmitDefaultValue = false)]
            public int? IdCliente
            {
                get { return __IdCliente; }
                set
                {
                    if (Nullable.Equals(__IdCliente, value)) return;
                    __IdCliente = value;
                    OnPropertyChanged(NomesDePropriedades.IdCliente);
                }
            }

            /// <summary>
            /// Together with IdUnidade, it selects the two units that CalculaQuantidadeEquivalente
            /// converts between.
            /// </summary>
            [DataMember(Name = "r", EmitDefaultValue = false)]
            public int? IdUnidadeDeMedidaDaOrdemDeCompra
            {
                get { return __IdUnidadeDeMedidaDaOrdemDeCompra; }
                set
                {
                    if (Nullable.Equals(__IdUnidadeDeMedidaDaOrdemDeCompra, value)) return;
                    __IdUnidadeDeMedidaDaOrdemDeCompra = value;
                    OnPropertyChanged(NomesDePropriedades.IdUnidadeDeMedidaDaOrdemDeCompra);
                }
            }

            /// <summary>
            /// Set by CarregaClassificacoesContabeis. Copia gives the copy its own clone made with
            /// Clona.
            /// </summary>
            [DataMember(Name = "s", EmitDefaultValue = false)]
            public ClassificacaoContabilDTO ClassificacaoContabil
            {
                get { return __ClassificacaoContabil; }
                set
                {
                    if (Object.Equals(__ClassificacaoContabil, value)) return;
                    __ClassificacaoContabil = value;
                    OnPropertyChanged(NomesDePropriedades.ClassificacaoContabil);
                }
            }

            [DataMember(Name = "t")]
            public decimal ValorNaoReembolsavel
            {
                get { return __ValorNaoReembolsavel; }
                set
                {
                    if (Decimal.Equals(__ValorNaoReembolsavel, value)) return;
                    __ValorNaoReembolsavel = value;
                    OnPropertyChanged(NomesDePropriedades.ValorNaoReembolsavel);
                }
            }

            /// <summary>
            /// Not serialized. Setting it also sets IdItem, or null when cleared.
            /// </summary>
            [IgnoreDataMember]
            public ItemDeEstoqueDTO ItemDeEstoque
            {
                get { return itemDeEstoque; }
                set
                {
                    if (Object.Equals(itemDeEstoque, value)) return;
                    itemDeEstoque = value;
                    OnPropertyChanged(NomesDePropriedades.ItemDeEstoque);
                    IdItem = itemDeEstoque == null ? (int?)null : itemDeEstoque.Id;
                }
            }

            /// <summary>
            /// Not serialized. Setting it announces AbreviaturaDaUnidade and PesoEmKg, then sets
            /// IdUnidade, or null when cleared.
            /// </summary>
            [IgnoreDataMember]
            public UnidadeDeMedidaDTO UnidadeDeMedida
            {
                get { return unidadeDeMedida; }
                set
                {
                    if (Object.Equals(unidadeDeMedida, value)) return;
                    unidadeDeMedida = value;
                    OnPropertyChanged(NomesDePropriedades.AbreviaturaDaUnidade);
                    OnPropertyChanged(NomesDePropriedades.PesoEmKg);
                    OnPropertyChanged(NomesDePropriedades.UnidadeDeMedida);
                    IdUnidade = unidadeDeMedida == null ? (int?)null : unidadeDeMedida.Id;
                }
            }

            /// <summary>
            /// Excluded from the data contract, so it exists only on the local instance.
            /// </summary>
            [IgnoreDataMember]
            public string GTINDoProduto
            {
                get { return __GTINDoProduto; }
                set
                {
                    if (String.Equals(__GTINDoProduto, value)) return;
                    __GTINDoProduto = value;
                    OnPropertyChanged(NomesDePropriedades.GTINDoProduto);
                }
            }

            /// <summary>
            /// Upper-cased destination followed by the storage location name. "Estoque" with
            /// "Depósito A" gives "ESTOQUE Depósito A", and a location alone gives just its name.
            /// ToUpper follows the current culture.
            /// </summary>
            public string DescricaoDoDestino
            {
                get
                {
                    string descricao = String.Empty;
                    if (Destino != null && Destino.Trim().Length > 0) descricao += Destino.ToUpper();
                    if (NomeDoLocalDeArmazenagem != null && NomeDoLocalDeArmazenagem.Trim().Length > 0) descricao += (descricao.Length > 0 ? " " + NomeDoLocalDeArmazenagem : NomeDoLocalDeArmazenagem);
                    return descricao;
                }
            }

            public string AbreviaturaDaUnidade
            {
                get
                {
                    if (UnidadeDeMedida != null) return UnidadeDeMedida.Abreviatura;
                    else return String.Empty;
                }
            }

            /// <summary>
            /// Rounded to two places: 3 units at a factor of 0.3333 give 0.9999, which becomes
            /// 1.00. Without a unit or factor it is 0.
            /// </summary>
            public decimal PesoEmKg
            {
                get
                {
                    if (UnidadeDeMedida == null || !UnidadeDeMedida.FatorDeConversaoParaKg.HasValue) return 0M;
                    return Math.Round(Quantidade * UnidadeDeMedida.FatorDeConversaoParaKg.Value, 2);
                }
            }

            #endregion

            #region Métodos

            /// <summary>
            /// Collects one line per broken rule and throws a single Exception. The invoice's
            /// Valida splits that message on line feeds and prefixes each line with the item's
            /// position.
            /// </summary>
            public void Valida(IEnumerable<UnidadeDeMedidaDTO> unidadesDeMedida, Boolean horimetroOdometroObrigatorio)
            {
                StringBuilder mensagem = new StringBuilder();

                // Null and 0 both count as no stock product for stock destinations.
                if (Destino == "Estoque" && (!IdItem.HasValue || IdItem == 0)) mensagem.AppendLine("Item de estoque não informado!");

                // Lines that do not go to stock must describe what was bought.
                if (Destino != "Estoque")
                {
                    if (Especificacoes == null || Especificacoes.Trim().Length == 0) mensagem.AppendLine("Especificação não informada!");
                }

                if (Destino == "Estoque" && UnidadeDeMedida == null) mensagem.AppendLine("Unidade de medida não informada!");

                if (Destino == "Estoque" && ItemDeEstoque != null)
                {
                    if (IdUnidade.HasValue)
                    {
                        // Compatible units are the product's own storage unit and any unit whose
                        // basic unit is that one. The unit list is read only here, for stock lines
                        // with both a product and a unit.
                        List<int> idsDasUnidadesCompativeis = unidadesDeMedida.Where(u => u.Id == ItemDeEstoque.IdUnidade || u.IdUnidadeBasica == ItemDeEstoque.IdUnidade).Select(u => u.Id).ToList();
                        if (!idsDasUnidadesCompativeis.Contains(IdUnidade.Value)) mensagem.AppendLine(string.Format("A unidade de medida informada não é compatível com a unidade de armazenagem do produto {0}!", ItemDeEstoque.Nome));
                    }
                }

                // A positive quantity without a unit price is rejected; a quantity of zero is not.
                if (Destino == "Estoque" && Quantidade > 0 && ValorUnitario == 0) mensagem.AppendLine("Valor unitário não informado!");

                // Only a gross value of exactly zero is rejected.
                if (Valor == 0M) mensagem.AppendLine("Valor bruto não informado!");

                // Zero and negative net values are both rejected.
                if (ValorLiquido <= 0M) mensagem.AppendLine("Valor líquido não informado!");

                if (Destino == "Estoque" && !IdLocalDeArmazenagem.HasValue) mensagem.AppendLine("Local de armazenagem não informado!");

                if ((Destino == "Manutenção corretiva de ativo fixo" || Destino == "Manutenção preventiva de ativo fixo") && !IdItemDeImobilizado.HasValue) mensagem.AppendLine("Item do imobilizado não informado!");

                // Required only for maintenance lines measured in "Hora" or "Km" when the caller
                // asks for it. A reading below 0.1 counts as missing.
                if ((Destino == "Manutenção corretiva de ativo fixo" || Destino == "Manutenção preventiva de ativo fixo") && (UnidadeDeTrabalho == "Hora" || UnidadeDeTrabalho == "Km") && horimetroOdometroObrigatorio && LeituraHorimetro < 0.1M) mensagem.AppendLine("Leitura do horímetro/odômetro não informada!");

                if (mensagem.Length > 0) throw new Exception(mensagem.ToString());
            }

            /// <summary>
            /// Rounded to two places. Math.Round without a mode rounds halves to even, so 2.345
            /// becomes 2.34.
            /// </summary>
            public void CalculaValor()
            {
                Valor = Math.Round(Quantidade * ValorUnitario, 2);
            }

            /// <summary>
            /// Rounded to four places, and a quantity of 0 gives 0. A gross value of 10.00 over 3
            /// units gives 3.3333, and CalculaValor then gives 9.9999, which rounds back to 10.00.
            /// </summary>
            public void CalculaValorUnitario()
            {
                ValorUnitario = Quantidade == 0M ? 0M : Math.Round(Valor / Quantidade, 4);
            }

            /// <summary>
            /// With a gross value of 100, IPI 10, ICMS ST 5, freight 3, insurance 2 and discount 4,
            /// the charges come to 16 and the net value to 116.
            /// </summary>
            public void CalculaValorLiquido()
            {
                ValorAcrescimosEDescontos = ValorIpi + ValorIcmsSt + ValorFrete + ValorSeguro + ValorOutrasDespesas - ValorDesconto;
                ValorLiquido = Valor + ValorAcrescimosEDescontos;
            }

            /// <summary>
            /// Not rounded here; the result goes straight into ValorLiquidoEmMoedaEstrangeira.
            /// </summary>
            public decimal CalculaValorEmMoedaEstrangeira(decimal quantidadeEquivalente)
            {
                return quantidadeEquivalente * ValorUnitarioMedioDaOrdemDeCompra;
            }

            /// <summary>
            /// Rounds twice: once after converting to the base measure and once after dividing by
            /// the target multiple. The target's Multiplo must not be zero.
            /// </summary>
            public decimal CalculaQuantidadeEquivalente(UnidadeDeMedidaDTO unidadeDeMedidaDaNota, UnidadeDeMedidaDTO unidadeDeMedidaAlvo)
            {
                return Math.Round(Math.Round(Quantidade * unidadeDeMedidaDaNota.Multiplo, 2) / unidadeDeMedidaAlvo.Multiplo, 2);
            }

            /// <summary>
            /// Returns a new Item filled by Copia, so the copy raises change notifications as each
            /// field is set.
            /// </summary>
            public Item Clona()
            {
                Item item = new Item();
                Copia(this, item);
                return item;
            }

            /// <summary>
            /// Copies through the setters. NumeroDoPedido and IdUnidadeDeMedidaDaOrdemDeCompra are
            /// not among the copied members, so a fresh copy keeps them null. The stock product,
            /// the unit and the TimeStamp array are shared, not duplicated.
            /// </summary>
            public static void Copia(Item origem, Item destino)
            {
                destino.CfopEntrada = origem.CfopEntrada;
                destino.CfopSaida = origem.CfopSaida;
                destino.CodigoDeFrota = origem.CodigoDeFrota;
                destino.UnidadeDeTrabalho = origem.UnidadeDeTrabalho;
                destino.DataDaNotaFiscal = origem.DataDaNotaFiscal;
                destino.DescricaoDeItemDeImobilizado = origem.DescricaoDeItemDeImobilizado;
                destino.Destino = origem.Destino;
                destino.Especialidade = origem.Especialidade;
                destino.Especificacoes = origem.Especificacoes;
                destino.GTINDoProduto = origem.GTINDoProduto;
                destino.GeraCreditoIcms = origem.GeraCreditoIcms;
                destino.GeraCreditoIcmsSt = origem.GeraCreditoIcmsSt;
                destino.GeraCreditoIpi = origem.GeraCreditoIpi;
                destino.Id = origem.Id;
                destino.IdCliente = origem.IdCliente;
                destino.IdItem = origem.IdItem;
                destino.IdItemDeImobilizado = origem.IdItemDeImobilizado;
                destino.IdItemDeOrdemDeCompra = origem.IdItemDeOrdemDeCompra;
                destino.IdLocalDeArmazenagem = origem.IdLocalDeArmazenagem;
                destino.IdNota = origem.IdNota;
                destino.IdOrdemDeCompra = origem.IdOrdemDeCompra;
                destino.IdUnidade = origem.IdUnidade;
                destino.LeituraHorimetro = origem.LeituraHorimetro;
                destino.NomeDoLocalDeArmazenagem = origem.NomeDoLocalDeArmazenagem;
                destino.NumeroESerieDaNotaFiscal = origem.NumeroESerieDaNotaFiscal;
                destino.Quantidade = origem.Quantidade;
                destino.QuantidadeDescontos = origem.QuantidadeDescontos;
                destino.QuantidadeLiquida = origem.QuantidadeLiquida;
                destino.TimeStamp = origem.TimeStamp;
                destino.Valor = origem.Valor;
                destino.ValorAcrescimosEDescontos = origem.ValorAcrescimosEDescontos;
                destino.ValorDesconto = origem.ValorDesconto;
                destino.ValorFinalLiquido = origem.ValorFinalLiquido;
                destino.ValorFrete = origem.ValorFrete;
                destino.ValorIcms = origem.ValorIcms;
                destino.ValorIcmsSt = origem.ValorIcmsSt;
                destino.ValorIpi = origem.ValorIpi;
                destino.ValorLiquido = origem.ValorLiquido;
                destino.ValorOutrasDespesas = origem.ValorOutrasDespesas;
                destino.ValorRateioFrete = origem.ValorRateioFrete;
                destino.ValorSeguro = origem.ValorSeguro;
                destino.ValorUnitario = origem.ValorUnitario;
                destino.IdMoedaDaOrdemDeCompra = origem.IdMoedaDaOrdemDeCompra;
                destino.ValorUnitarioMedioDaOrdemDeCompra = origem.ValorUnitarioMedioDaOrdemDeCompra;
                destino.ValorLiquidoEmMoedaEstrangeira = origem.ValorLiquidoEmMoedaEstrangeira;
                // Runs after IdItem and IdUnidade are copied. When the source has these objects,
                // their setters overwrite those ids with the objects' Ids; when they are null, the
                // setters return early and the copied ids stay.
                destino.ItemDeEstoque = origem.ItemDeEstoque;
                destino.UnidadeDeMedida = origem.UnidadeDeMedida;
                destino.ValorNaoReembolsavel = origem.ValorNaoReembolsavel;
                destino.ClassificacaoContabil = origem.ClassificacaoContabil == null ? null : origem.ClassificacaoContabil.Clona();
            }

            #endregion

        }

        /// <summary>
        /// One withholding: a tax name with a percentage and the value computed from a base. The
        /// invoice finds withholdings by NomeDoImposto.
        /// </summary>
        [DataContract(Name = "DC012")]
        public class Retencao : BusinessObjectBase
        {

            #region Membros

            int __Id;
            byte[] __TimeStamp;
            int __IdNota;
            string __NomeDoImposto;
            decimal __Percentagem;
            decimal __Valor;

            #endregion

            #region Propriedades

            [DataMember(Name = "A")]
            public int Id
            {
                get { return __Id; }
                set
                {
                    if (__Id == value) return;
                    __Id = value;
                    OnPropertyChanged(NomesDePropriedades.Id);
                }
            }

            /// <summary>
            /// Without EmitDefaultValue = false this member is written even when null.
            /// </summary>
            [DataMember(Name = "B")]
            public byte[] TimeStamp
            {
                get { return __TimeStamp; }
                set
                {
                    if (object.Equals(__TimeStamp, value)) return;
                    __TimeStamp = value;
                    OnPropertyChanged(NomesDePropriedades.TimeStamp);
                }
            }

            [DataMember(Name = "C")]
            public int IdNota
            {
                get { return __IdNota; }
                set
                {
                    if (__IdNota == value) return;
                    __IdNota = value;
                    OnPropertyChanged(NomesDePropriedades.IdNota);
                }
            }

            [DataMember(Name = "D")]
            public string NomeDoImposto
            {
                get { return __NomeDoImposto; }
                set
                {
                    if (String.Equals(__NomeDoImposto, value)) return;
                    __NomeDoImposto = value;
                    OnPropertyChanged(NomesDePropriedades.NomeDoImposto);
                }
            }

            [DataMember(Name = "E")]
            public decimal Percentagem
            {
                get { return __Percentagem; }
                set
                {
                    if (Decimal.Equals(__Percentagem, value)) return;
                    __Percentagem = value;
                    OnPropertyChanged(NomesDePropriedades.Percentagem);
                }
            }

            [DataMember(Name = "F")]
            public decimal Valor
            {
                get { return __Valor; }
                set
                {
                    if (Decimal.Equals(__Valor, value)) return;
                    __Valor = value;
                    OnPropertyChanged(NomesDePropriedades.Valor);
                }
            }

            #endregion

            #region Métodos

            /// <summary>
            /// Copies Id, TimeStamp (the same array), NomeDoImposto, Percentagem and Valor through
            /// the setters. IdNota is not copied.
            /// </summary>
            public static void Copy(Retencao source, Retencao target)
            {
                target.Id = source.Id;
                target.TimeStamp = source.TimeStamp;
                target.NomeDoImposto = source.NomeDoImposto;
                target.Percentagem = source.Percentagem;
                target.Valor = source.Valor;
            }

            /// <summary>
            /// A clone starts with IdNota at its default of 0 because Copy does not carry it.
            /// </summary>
            public Retencao Clone()
            {
                Retencao retencao = new Retencao();
                Copy(this, retencao);
                return retencao;
            }

            /// <summary>
            /// The percentage is a whole-number percent. A base of 1234.56 at 1.5 gives 18.5184,
            /// which rounds to 18.52.
            /// </summary>
            public void CalculaValor(decimal valorDaBaseDeCalculo)
            {
                Valor = Math.Round(valorDaBaseDeCalculo * (Percentagem / 100M), 2);
            }

            #endregion

        }

    }

}
