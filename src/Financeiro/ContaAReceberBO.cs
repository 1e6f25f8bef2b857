/*
 * Keeps the amounts of one receivable title and derives its totals, the received part and the open
 * balance. Principal, discounts, fine, interest, other additions and exchange variation are each
 * split into a received part and a still-to-receive part. Setters of these inputs call
 * CalculaValores, so every derived amount is refreshed and raises its own change notice. Related
 * company, customer, invoice, accounting entry and receipts are loaded on first read through the
 * repository and cached in fields, and id setters clear those caches. Baixa and Atualiza apply a
 * receipt through the setters, and ContabilizaBaixa builds a balancing entry for a receipt from
 * the title's own entry.
 */
using Domain.bo;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.service;
using Domain.Vendas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Financeiro {
    /// <summary>
    /// Each setter returns early when the value is unchanged, so Notify fires only on a real change
    /// and CalculaValores runs only when an input really moved.
    /// </summary>
    public class ContaAReceberBO : BasicBO {
        private int idEmpresa;
        private int idCliente;
        private int? idFatura;
        /// <summary>
        /// The principal and the received/to-receive pairs up to the exchange variation fields are
        /// the inputs read by CalculaValores; changing any of them through its property recomputes
        /// the derived amounts.
        /// </summary>
        private decimal valorPrincipal;
        private decimal valorPrincipalRecebido;
        private decimal valorDosDescontosAplicados;
        private decimal valorDaMultaRecebida;
        private decimal valorDosJurosRecebidos;
        private decimal valorDeOutrosAcrescimosRecebidos;
        private decimal valorDosJurosAReceber;
        private decimal valorDaMultaAReceber;
        private decimal valorDeOutrosAcrescimosAReceber;
        private decimal valorDosDescontosAAplicar;
        private decimal valorDaVariacaoCambial;
        private decimal valorDaVariacaoCambialRecebida;
        /// <summary>
        /// Cached related records. Null means not loaded yet, and the matching getter queries the
        /// repository on the next read.
        /// </summary>
        private EmpresaBO empresa;
        private ClienteFornecedorBO cliente;
        private LancamentoContabilBO lancamentoContabil;
        private FaturaBO fatura;
        private List<RecebimentoDeTituloBO> recebimentos;
        private string tipo;
        private DateTime dataVencimento;
        private DateTime dataFluxoDeCaixa;
        private string numeroDocumento;
        private string numeroParcela;
        private DateTime? dataLiquidacao;
        private string observacoes;
        private DateTime? dataRecebimento;
        private int? idContaCorrente;
        private string nfEntrada;
        private DateTime? dataEmissao;
        private int? idMovimentacaoFinanceira;
        private int idAnoAgricola;
        private int? idUnidadeDeNegocio;
        private string origem;
        private int? idOrigem;
        private int idMoeda;
        private string numeroDaLiquidacao;
        private string numeroDaDotacao;
        private DateTime? dataDoUltimoRecebimento;
        /// <summary>
        /// Values from here down to saldoAReceber are written by CalculaValores. Any value stored
        /// directly in one of them is replaced on the next recompute.
        /// </summary>
        private decimal valorRecebido;
        private decimal valorPrincipalAReceber;
        private decimal valorDaVariacaoCambialAReceber;
        private decimal valor;
        private decimal valorDosDescontos;
        private decimal valorDaMulta;
        private decimal valorDosJuros;
        private decimal valorDeOutrosAcrescimos;
        private decimal saldoAReceber;
        private int? codigoDoTipoDeDocumento;
        private bool isProtestar;
        private int diasProtesto;

        public string Tipo {
            get => this.tipo;
            set {
                // String comparison with == is by value and handles null on either side, so
                // setting null over null raises no notice.
                if (this.tipo == value)
                    return;
                this.tipo = value;
                this.Notify(nameof(Tipo));
            }
        }

        public DateTime DataVencimento {
            get => this.dataVencimento;
            set {
                if (this.dataVencimento == value)
                    return;
                this.dataVencimento = value;
                this.Notify(nameof(DataVencimento));
            }
        }

        public DateTime DataFluxoDeCaixa {
            get => this.dataFluxoDeCaixa;
            set {
                if (this.dataFluxoDeCaixa == value)
                    return;
                this.dataFluxoDeCaixa = value;
                this.Notify(nameof(DataFluxoDeCaixa));
            }
        }

        /// <summary>
        /// The notice for the principal is raised before the recompute, so listeners see
        /// ValorPrincipal change first and then each derived amount that moved.
        /// </summary>
        public decimal ValorPrincipal {
            get => this.valorPrincipal;
            set {
                if (this.valorPrincipal == value)
                    return;
                this.valorPrincipal = value;
                this.Notify(nameof(ValorPrincipal));
                this.CalculaValores();
            }
        }

        public decimal ValorDosJurosAReceber {
            get => this.valorDosJurosAReceber;
            set {
                if (this.valorDosJurosAReceber == value)
                    return;
                this.valorDosJurosAReceber = value;
                this.Notify(nameof(ValorDosJurosAReceber));
                // Every input amount setter ends with CalculaValores, so a run of assignments
                // recomputes once per assignment rather than once at the end.
                this.CalculaValores();
            }
        }

        public decimal ValorDaMultaAReceber {
            get => this.valorDaMultaAReceber;
            set {
                if (this.valorDaMultaAReceber == value)
                    return;
                this.valorDaMultaAReceber = value;
                this.Notify(nameof(ValorDaMultaAReceber));
                this.CalculaValores();
            }
        }

        public decimal ValorDeOutrosAcrescimosAReceber {
            get => this.valorDeOutrosAcrescimosAReceber;
            set {
                if (this.valorDeOutrosAcrescimosAReceber == value)
                    return;
                this.valorDeOutrosAcrescimosAReceber = value;
                this.Notify(nameof(ValorDeOutrosAcrescimosAReceber));
                this.CalculaValores();
            }
        }

        public decimal ValorDosDescontosAAplicar {
            get => this.valorDosDescontosAAplicar;
            set {
                if (this.valorDosDescontosAAplicar == value)
                    return;
                this.valorDosDescontosAAplicar = value;
                this.Notify(nameof(ValorDosDescontosAAplicar));
                this.CalculaValores();
            }
        }

        public decimal ValorDaVariacaoCambial {
            get => this.valorDaVariacaoCambial;
            set {
                if (this.valorDaVariacaoCambial == value)
                    return;
                this.valorDaVariacaoCambial = value;
                this.Notify(nameof(ValorDaVariacaoCambial));
                this.CalculaValores();
            }
        }

        public int IdEmpresa {
            get => this.idEmpresa;
            set {
                if (this.idEmpresa == value)
                    return;
                this.idEmpresa = value;
                // The cached company is dropped before the notices, so the next read of Empresa
                // loads the record for the new id.
                this.empresa = null;
                this.Notify(nameof(Empresa));
                this.Notify(nameof(IdEmpresa));
            }
        }

        public int IdCliente {
            get => this.idCliente;
            set {
                if (this.idCliente == value)
                    return;
                this.idCliente = value;
                // The cached customer is dropped before the notices, so the next read of Cliente
                // loads the record for the new id.
                this.cliente = null;
                this.Notify(nameof(Cliente));
                this.Notify(nameof(IdCliente));
            }
        }

        public string NumeroDocumento {
            get => this.numeroDocumento;
            set {
                if (this.numeroDocumento == value)
                    return;
                this.numeroDocumento = value;
                this.Notify(nameof(NumeroDocumento));
            }
        }

        public string NumeroParcela {
            get => this.numeroParcela;
            set {
                if (this.numeroParcela == value)
                    return;
                this.numeroParcela = value;
                this.Notify(nameof(NumeroParcela));
            }
        }

        public DateTime? DataLiquidacao {
            get => this.dataLiquidacao;
            set {
                if (this.dataLiquidacao == value)
                    return;
                this.dataLiquidacao = value;
                this.Notify(nameof(DataLiquidacao));
            }
        }

        public string Observacoes {
            get => this.observacoes;
            set {
                if (this.observacoes == value)
                    return;
                this.observacoes = value;
                this.Notify(nameof(Observacoes));
            }
        }

        public DateTime? DataRecebimento {
            get => this.dataRecebimento;
            set {
                if (this.dataRecebimento == value)
                    return;
                this.dataRecebimento = value;
                this.Notify(nameof(DataRecebimento));
            }
        }

        public int? IdContaCorrente {
            get => this.idContaCorrente;
            set {
                if (this.idContaCorrente == value)
                    return;
                this.idContaCorrente = value;
                this.Notify(nameof(IdContaCorrente));
            }
        }

        public string NfEntrada {
            get => this.nfEntrada;
            set {
                if (this.nfEntrada == value)
                    return;
                this.nfEntrada = value;
                this.Notify(nameof(NfEntrada));
            }
        }

        public DateTime? DataEmissao {
            get => this.dataEmissao;
            set {
                if (this.dataEmissao == value)
                    return;
                this.dataEmissao = value;
                this.Notify(nameof(DataEmissao));
            }
        }

        public int? IdMovimentacaoFinanceira {
            get => this.idMovimentacaoFinanceira;
            set {
                if (this.idMovimentacaoFinanceira == value)
                    return;
                this.idMovimentacaoFinanceira = value;
                this.Notify(nameof(IdMovimentacaoFinanceira));
            }
        }

        public int IdAnoAgricola {
            get => this.idAnoAgricola;
            set {
                if (this.idAnoAgricola == value)
                    return;
                this.idAnoAgricola = value;
                this.Notify(nameof(IdAnoAgricola));
            }
        }

        public int? IdUnidadeDeNegocio {
            get => this.idUnidadeDeNegocio;
            set {
                if (this.idUnidadeDeNegocio == value)
                    return;
                this.idUnidadeDeNegocio = value;
                this.Notify(nameof(IdUnidadeDeNegocio));
            }
        }

        public int? IdFatura {
            get => this.idFatura;
            set {
                if (this.idFatura == value)
                    return;
                this.idFatura = value;
                // The cached invoice and entry are dropped before the notices, so the next reads
                // query the new id. A null id makes Fatura return null without a query.
                this.fatura = null;
                this.lancamentoContabil = null;
                this.Notify(nameof(LancamentoContabil));
                this.Notify(nameof(Fatura));
                this.Notify(nameof(IdFatura));
            }
        }

        public string Origem {
            get => this.origem;
            set {
                if (this.origem == value)
                    return;
                this.origem = value;
                // The cached entry is dropped because LancamentoContabil picks its lookup by
                // Origem, and "NF Saída" selects a different query than the invoice path.
                this.lancamentoContabil = null;
                this.Notify(nameof(LancamentoContabil));
                this.Notify(nameof(Origem));
            }
        }

        public int? IdOrigem {
            get => this.idOrigem;
            set {
                if (this.idOrigem == value)
                    return;
                this.idOrigem = value;
                // IdOrigem is the key of the entry lookup when Origem is "NF Saída", so the cached
                // entry is cleared here as well.
                this.lancamentoContabil = null;
                this.Notify(nameof(LancamentoContabil));
                this.Notify(nameof(IdOrigem));
            }
        }

        public int IdMoeda {
            get => this.idMoeda;
            set {
                if (this.idMoeda == value)
                    return;
                this.idMoeda = value;
                this.Notify(nameof(IdMoeda));
            }
        }

        public string NumeroDaLiquidacao {
            get => this.numeroDaLiquidacao;
            set {
                if (this.numeroDaLiquidacao == value)
                    return;
                this.numeroDaLiquidacao = value;
                this.Notify(nameof(NumeroDaLiquidacao));
            }
        }

        public string NumeroDaDotacao {
            get => this.numeroDaDotacao;
            set {
                if (this.numeroDaDotacao == value)
                    return;
                this.numeroDaDotacao = value;
                this.Notify(nameof(NumeroDaDotacao));
            }
        }

        public DateTime? DataDoUltimoRecebimento {
            get => this.dataDoUltimoRecebimento;
            set {
                if (this.dataDoUltimoRecebimento == value)
                    return;
                this.dataDoUltimoRecebimento = value;
                this.Notify(nameof(DataDoUltimoRecebimento));
            }
        }

        public decimal ValorPrincipalRecebido {
            get => this.valorPrincipalRecebido;
            set {
                if (this.valorPrincipalRecebido == value)
                    return;
                this.valorPrincipalRecebido = value;
                this.Notify(nameof(ValorPrincipalRecebido));
                this.CalculaValores();
            }
        }

        public decimal ValorDosDescontosAplicados {
            get => this.valorDosDescontosAplicados;
            set {
                if (this.valorDosDescontosAplicados == value)
                    return;
                this.valorDosDescontosAplicados = value;
                this.Notify(nameof(ValorDosDescontosAplicados));
                this.CalculaValores();
            }
        }

        public decimal ValorDaMultaRecebida {
            get => this.valorDaMultaRecebida;
            set {
                if (this.valorDaMultaRecebida == value)
                    return;
                this.valorDaMultaRecebida = value;
                this.Notify(nameof(ValorDaMultaRecebida));
                this.CalculaValores();
            }
        }

        public decimal ValorDosJurosRecebidos {
            get => this.valorDosJurosRecebidos;
            set {
                if (this.valorDosJurosRecebidos == value)
                    return;
                this.valorDosJurosRecebidos = value;
                this.Notify(nameof(ValorDosJurosRecebidos));
                this.CalculaValores();
            }
        }

        public decimal ValorDeOutrosAcrescimosRecebidos {
            get => this.valorDeOutrosAcrescimosRecebidos;
            set {
                if (this.valorDeOutrosAcrescimosRecebidos == value)
                    return;
                this.valorDeOutrosAcrescimosRecebidos = value;
                this.Notify(nameof(ValorDeOutrosAcrescimosRecebidos));
                this.CalculaValores();
            }
        }

        public decimal ValorDaVariacaoCambialRecebida {
            get => this.valorDaVariacaoCambialRecebida;
            set {
                if (this.valorDaVariacaoCambialRecebida == value)
                    return;
                this.valorDaVariacaoCambialRecebida = value;
                this.Notify(nameof(ValorDaVariacaoCambialRecebida));
                this.CalculaValores();
            }
        }

        public decimal ValorRecebido {
            get => this.valorRecebido;
            // Only CalculaValores writes this, as principal received minus applied discounts plus
            // received fine, interest, other additions and exchange variation.
            private set {
                if (this.valorRecebido == value)
                    return;
                this.valorRecebido = value;
                this.Notify(nameof(ValorRecebido));
            }
        }

        public decimal ValorPrincipalAReceber {
            get => this.valorPrincipalAReceber;
            // The public setter does not recompute. CalculaValores sets this to ValorPrincipal
            // minus ValorPrincipalRecebido and overwrites any direct assignment.
            set {
                if (this.valorPrincipalAReceber == value)
                    return;
                this.valorPrincipalAReceber = value;
                this.Notify(nameof(ValorPrincipalAReceber));
            }
        }

        public decimal ValorDaVariacaoCambialAReceber {
            get => this.valorDaVariacaoCambialAReceber;
            // Also derived by CalculaValores as exchange variation minus the received variation. A
            // direct assignment lasts only until the next recompute.
            set {
                if (this.valorDaVariacaoCambialAReceber == value)
                    return;
                this.valorDaVariacaoCambialAReceber = value;
                this.Notify(nameof(ValorDaVariacaoCambialAReceber));
            }
        }

        public decimal Valor {
            get => this.valor;
            // Full title value, derived only by CalculaValores from the principal and the combined
            // discount, fine, interest, other and variation totals.
            private set {
                if (this.valor == value)
                    return;
                this.valor = value;
                this.Notify(nameof(Valor));
            }
        }

        public decimal ValorDosDescontos {
            get => this.valorDosDescontos;
            private set {
                if (this.valorDosDescontos == value)
                    return;
                this.valorDosDescontos = value;
                this.Notify(nameof(ValorDosDescontos));
            }
        }

        public decimal ValorDaMulta {
            get => this.valorDaMulta;
            private set {
                if (this.valorDaMulta == value)
                    return;
                this.valorDaMulta = value;
                this.Notify(nameof(ValorDaMulta));
            }
        }

        public decimal ValorDosJuros {
            get => this.valorDosJuros;
            private set {
                if (this.valorDosJuros == value)
                    return;
                this.valorDosJuros = value;
                this.Notify(nameof(ValorDosJuros));
            }
        }

        public decimal ValorDeOutrosAcrescimos {
            get => this.valorDeOutrosAcrescimos;
            private set {
                if (this.valorDeOutrosAcrescimos == value)
                    return;
                this.valorDeOutrosAcrescimos = value;
                this.Notify(nameof(ValorDeOutrosAcrescimos));
            }
        }

        public decimal SaldoAReceber {
            get => this.saldoAReceber;
            // Open balance, derived only by CalculaValores. It is not clamped, so received parts
            // larger than their totals make it negative.
            private set {
                if (this.saldoAReceber == value)
                    return;
                this.saldoAReceber = value;
                this.Notify(nameof(SaldoAReceber));
            }
        }

        public int? CodigoDoTipoDeDocumento {
            get => this.codigoDoTipoDeDocumento;
            set {
                if (this.codigoDoTipoDeDocumento == value)
                    return;
                this.codigoDoTipoDeDocumento = value;
                this.Notify(nameof(CodigoDoTipoDeDocumento));
            }
        }

        public bool IsProtestar {
            get => this.isProtestar;
            set {
                if (this.isProtestar == value)
                    return;
                this.isProtestar = value;
                this.Notify(nameof(IsProtestar));
            }
        }

        public int DiasProtesto {
            get => this.diasProtesto;
            set {
                if (this.diasProtesto == value)
                    return;
                this.diasProtesto = value;
                this.Notify(nameof(DiasProtesto));
            }
        }

        public EmpresaBO Empresa {
            // A cached company is returned without checking the id. IdEmpresa clears the cache, so
            // a new id is always queried.
            get {
                if (this.empresa != null)
                    return this.empresa;
                // Without a repository the company can't be loaded, so the read fails with an
                // exception rather than returning null.
                if (this.repositorio == null)
                    throw new Exception("Repositorio não disponível!");
                this.empresa = this.repositorio.Empresas.Consulta(this.idEmpresa) ?? throw new Exception("Empresa não encontrada!");
                // A repository already set on the loaded company is kept. Only a missing one is
                // filled with this object's repository.
                this.empresa.Repositorio = this.empresa.Repositorio ?? this.repositorio;
                return this.empresa;
            }
        }

        public ClienteFornecedorBO Cliente {
            get {
                if (this.cliente != null)
                    return this.cliente;
                // An unknown customer id throws, with the id in the message. A loaded customer
                // always gets this object's repository.
                this.cliente = this.repositorio.ClientesFornecedores.Consulta(this.idCliente) ?? throw new Exception(string.Format("Cliente {0} não encontrado!", this.idCliente));
                this.cliente.Repositorio = this.repositorio;
                return this.cliente;
            }
        }

        /// <summary>
        /// The entry is searched in a fixed order: by the outgoing invoice when Origem is "NF
        /// Saída", else by this title's Id when there is no invoice, else by the invoice, then
        /// consolidated from service notes, service receipts and finally debit notes. A found entry
        /// is cached. A null result is not cached, so the next read queries again.
        /// </summary>
        public LancamentoContabilBO LancamentoContabil {
            get {
                if (this.lancamentoContabil != null)
                    return this.lancamentoContabil;
                if (this.Origem == "NF Saída") {
                    // This path needs IdOrigem to have a value, because .Value on an empty int?
                    // throws InvalidOperationException.
                    this.lancamentoContabil = this.repositorio.LancamentosContabeis.Consulta("Nota Fiscal de Saída", this.IdOrigem.Value);
                    if (this.lancamentoContabil != null)
                        this.lancamentoContabil.Repositorio = this.repositorio;
                    return this.lancamentoContabil;
                }
                if (!this.IdFatura.HasValue) {
                    // Without an invoice the entry is keyed by this title's own Id, so it only
                    // exists once the title itself has an Id.
                    this.lancamentoContabil = this.repositorio.LancamentosContabeis.Consulta("ContasAReceber", this.Id);
                    if (this.lancamentoContabil != null)
                        this.lancamentoContabil.Repositorio = this.repositorio;
                    return this.lancamentoContabil;
                }
                // With an invoice, its own entry is tried first. The consolidated fallbacks below
                // run only when no such entry is found.
                this.lancamentoContabil = this.repositorio.LancamentosContabeis.Consulta("Fatura", this.IdFatura.Value);
                if (this.lancamentoContabil != null) {
                    this.lancamentoContabil.Repositorio = this.repositorio;
                    return this.lancamentoContabil;
                }
                List<LancamentoContabilBO> lancamentosDeNotasDeServicos = this.repositorio.LancamentosContabeis.ListaLancamentosDeContaAReceberVinculadasANotasFiscaisDeServicos(this.IdFatura);
                if (lancamentosDeNotasDeServicos.Any<LancamentoContabilBO>()) {
                    // Several entries are merged into one. Valor is set to the sum of the merged
                    // debits, for example debits of 100 and 50 give 150, because ContabilizaBaixa
                    // divides by this Valor.
                    this.lancamentoContabil = new LancamentoContabilFacilities().ConsolidaLancamentos(lancamentosDeNotasDeServicos);
                    // ValorDebito.Value throws if any merged debit line has no debit value.
                    this.lancamentoContabil.Valor = new Decimal?(this.lancamentoContabil.Debitos.Sum<LancamentoContabilBO.Partida>(d => d.ValorDebito.Value));
                    this.lancamentoContabil.Repositorio = this.repositorio;
                    return this.lancamentoContabil;
                }
                List<LancamentoContabilBO> lancamentosDeRecibosDeServicos = this.repositorio.LancamentosContabeis.ListaLancamentosDeContaAReceberVinculadasARecibosDeServicos(this.IdFatura);
                if (lancamentosDeRecibosDeServicos.Any<LancamentoContabilBO>()) {
                    this.lancamentoContabil = new LancamentoContabilFacilities().ConsolidaLancamentos(lancamentosDeRecibosDeServicos);
                    this.lancamentoContabil.Valor = new Decimal?(this.lancamentoContabil.Debitos.Sum<LancamentoContabilBO.Partida>(d => d.ValorDebito.Value));
                    this.lancamentoContabil.Repositorio = this.repositorio;
                    return this.lancamentoContabil;
                }
                List<LancamentoContabilBO> lancamentosDeNotaDeDebito = this.repositorio.LancamentosContabeis.ListaLancamentosDeNotaDeDebito(this.IdFatura);
                // When none of the three lists has entries the getter returns null, and
                // ContabilizaBaixa then throws.
                if (!lancamentosDeNotaDeDebito.Any<LancamentoContabilBO>())
                    return null;
                this.lancamentoContabil = new LancamentoContabilFacilities().ConsolidaLancamentos(lancamentosDeNotaDeDebito);
                this.lancamentoContabil.Repositorio = this.repositorio;
                this.lancamentoContabil.Valor = new Decimal?(this.lancamentoContabil.Debitos.Sum<LancamentoContabilBO.Partida>(d => d.ValorDebito.Value));
                return this.lancamentoContabil;
            }
        }

        public FaturaBO Fatura {
            get {
                if (this.fatura != null)
                    return this.fatura;
                // With no invoice id the getter returns null without a query.
                if (!this.idFatura.HasValue)
                    return null;
                this.fatura = this.repositorio.Faturas.ConsultaFatura(this.idFatura.Value);
                // An invoice that is not found returns null and leaves the cache empty, so the
                // next read queries again.
                if (this.fatura == null)
                    return null;
                this.fatura.Repositorio = this.repositorio;
                return this.fatura;
            }
        }

        public List<RecebimentoDeTituloBO> Recebimentos {
            get {
                if (this.recebimentos != null)
                    return this.recebimentos;
                // Loaded once by this title's Id and then kept. No setter in this class clears it,
                // so it stays the same list even after Id changes.
                this.recebimentos = this.repositorio.RecebimentosDeTitulos.ListaRecebimentosDoTitulo(this.Id);
                // The repository is attached to the loaded receipts before the list is handed out.
                this.repositorio.Associa(this.recebimentos);
                return this.recebimentos;
            }
        }

        /// <summary>
        /// Example: principal 1000, discounts 10 applied and 5 to apply, fine 20 received, interest
        /// 30 to receive, principal received 600. Totals: discounts 15, fine 20, interest 30. Valor
        /// = 1000 − 15 + 20 + 30 = 1035. ValorRecebido = 600 − 10 + 20 = 610. Principal to receive
        /// = 400. Saldo = 400 − 5 + 30 = 425. Valor always equals ValorRecebido plus SaldoAReceber.
        /// </summary>
        public void CalculaValores() {
            // The combined totals are set first because the Valor line reads them back through
            // their getters.
            this.ValorDosDescontos = this.ValorDosDescontosAplicados + this.ValorDosDescontosAAplicar;
            this.ValorDaMulta = this.ValorDaMultaRecebida + this.ValorDaMultaAReceber;
            this.ValorDosJuros = this.ValorDosJurosRecebidos + this.ValorDosJurosAReceber;
            this.ValorDeOutrosAcrescimos = this.ValorDeOutrosAcrescimosRecebidos + this.ValorDeOutrosAcrescimosAReceber;
            this.Valor = this.ValorPrincipal - this.ValorDosDescontos + this.ValorDaMulta + this.ValorDosJuros + this.ValorDeOutrosAcrescimos + this.ValorDaVariacaoCambial;
            this.ValorRecebido = this.ValorPrincipalRecebido - this.ValorDosDescontosAplicados + this.ValorDaMultaRecebida + this.ValorDosJurosRecebidos + this.ValorDeOutrosAcrescimosRecebidos + this.ValorDaVariacaoCambialRecebida;
            // Both to-receive amounts are set before SaldoAReceber because the balance line reads
            // them.
            this.ValorDaVariacaoCambialAReceber = this.ValorDaVariacaoCambial - this.ValorDaVariacaoCambialRecebida;
            this.ValorPrincipalAReceber = this.ValorPrincipal - this.ValorPrincipalRecebido;
            this.SaldoAReceber = this.ValorPrincipalAReceber - this.ValorDosDescontosAAplicar + this.ValorDaMultaAReceber + this.ValorDosJurosAReceber + this.ValorDeOutrosAcrescimosAReceber + this.ValorDaVariacaoCambialAReceber;
        }

        /// <summary>
        /// Only the principal and the last receipt date move here. Discounts, fine, interest and
        /// the other parts are left as they were. The principal setter recomputes every derived
        /// amount.
        /// </summary>
        public void Baixa(RecebimentoDeTitulo recebimento) {
            this.DataDoUltimoRecebimento = new DateTime?(recebimento.DataRecebimento);
            this.ValorPrincipalRecebido += recebimento.ValorRecebido;
        }

        /// <summary>
        /// Each pending part is reduced by the matching part of the receipt, and floored at zero
        /// when the receipt is larger. For example, pending interest 30 with 50 received becomes 0,
        /// while received interest still grows by the full 50. Each property assignment here
        /// triggers its own recompute.
        /// </summary>
        public void Atualiza(RecebimentoDeTituloBO recebimento) {
            this.ValorDosDescontosAAplicar = recebimento.ValorDosDescontos > this.ValorDosDescontosAAplicar ? Decimal.Zero : this.ValorDosDescontosAAplicar - recebimento.ValorDosDescontos;
            this.ValorDaMultaAReceber = recebimento.ValorDaMulta > this.ValorDaMultaAReceber ? Decimal.Zero : this.ValorDaMultaAReceber - recebimento.ValorDaMulta;
            this.ValorDosJurosAReceber = recebimento.ValorDosJuros > this.ValorDosJurosAReceber ? Decimal.Zero : this.ValorDosJurosAReceber - recebimento.ValorDosJuros;
            this.ValorDeOutrosAcrescimosAReceber = recebimento.ValorDeOutrosAcrescimos > this.ValorDeOutrosAcrescimosAReceber ? Decimal.Zero : this.ValorDeOutrosAcrescimosAReceber - recebimento.ValorDeOutrosAcrescimos;
            this.ValorPrincipalRecebido += recebimento.ValorPrincipal;
            this.ValorDosDescontosAplicados += recebimento.ValorDosDescontos;
            this.ValorDaMultaRecebida += recebimento.ValorDaMulta;
            this.ValorDosJurosRecebidos += recebimento.ValorDosJuros;
            this.ValorDeOutrosAcrescimosRecebidos += recebimento.ValorDeOutrosAcrescimos;
            // Only the received variation grows. The variation still to receive is derived by
            // CalculaValores as ValorDaVariacaoCambial minus this.
            this.ValorDaVariacaoCambialRecebida += recebimento.ValorDaVariacaoCambial;
            this.DataDoUltimoRecebimento = new DateTime?(recebimento.DataRecebimento);
        }

        /// <summary>
        /// The checks run in order and the first one that matches throws. A title with a receipt
        /// reports that first, even if it also belongs to an invoice.
        /// </summary>
        public void ValidaParaExclusao() {
            // Any positive ValorRecebido blocks deletion. A net received amount of zero or less
            // passes this check.
            if (this.ValorRecebido > Decimal.Zero)
                throw new Exception(string.Format("O título {0} já foi recebido!", this.Id));
            if (this.IdFatura.HasValue)
                throw new Exception(string.Format("O título {0} deve ser excluído através da respectiva fatura!", this.Id));
            if (this.Origem == "NF Saída")
                throw new Exception(string.Format("O título {0} deve ser excluído através da respectiva nota fiscal-fatura!", this.Id));
        }

        /// <summary>
        /// The new entry credits the account of the largest debit in the title's own entry, in
        /// proportion to the amount received, and debits an advance account for the full amount
        /// received. It is validated before it is returned.
        /// </summary>
        public LancamentoContabilBO ContabilizaBaixa(RecebimentoDeTitulo recebimento) {
            // Reading LancamentoContabil here may query the repository, and it returns the cached
            // entry on the later reads in this method.
            if (this.LancamentoContabil == null)
                throw new Exception(string.Format("Lançamento contábil do título {0} não encontrada!", this.Id));
            ContaContabilBO contaDeAdiantamentosDeClientes = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES");
            ContaContabilBO contaDeAdiantamentosParaDespesas = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES_PGTO_DESPESAS");
            // Only both parameters missing is an error. The account choice below relies on at least
            // one of them being non-null.
            if (contaDeAdiantamentosDeClientes == null && contaDeAdiantamentosParaDespesas == null)
                throw new Exception("A conta contábil de adiantamentos de clientes não foi encontrada. Verifique se o seu código reduzido foi informado na tela de parâmetros e se a mesma existe no plano de contas!");

            // NumeroDocumento groups the Id with the current culture's group separator, for
            // example 12345 becomes "12,345" in an en-US culture. Reading Cliente here throws if
            // the customer is missing.
            LancamentoContabilBO lancamentoContabil = new LancamentoContabilBO() {
                DataReferencia = new DateTime?(recebimento.DataRecebimento),
                Historico = string.Format("BAIXA DE TÍTULO POR CONTA DE ADIANTAMENTO {0} VENC.{1:dd/MM/yyyy} {2} {3}", this.Cliente.Nome, this.DataVencimento, string.IsNullOrEmpty(recebimento.NumeroDocumento) ? string.Empty : " DOC." + recebimento.NumeroDocumento, this.Observacoes),
                IdAnoAgricola = this.LancamentoContabil.IdAnoAgricola,
                IdEmpresa = this.IdEmpresa,
                IdOrigem = new int?(recebimento.Id),
                NumeroDocumento = this.Id.ToString("#,##0"),
                Origem = "RecebimentoDeTitulo",
                Valor = new Decimal?(recebimento.ValorRecebido),
                Repositorio = this.repositorio
            };

            // Max throws InvalidOperationException on an entry with no debits. When two debits
            // share the largest value, FirstOrDefault picks the earlier one.
            decimal valorDoMaiorDebito = this.LancamentoContabil.Debitos.Max<LancamentoContabilBO.Partida>(d => d.ValorDebito.Value);
            LancamentoContabilBO.Partida partidaDeOrigem = this.LancamentoContabil.Debitos.FirstOrDefault<LancamentoContabilBO.Partida>(p => p.ValorDebito.Value == valorDoMaiorDebito);

            // The credit is the largest debit's share of the entry's Valor, applied to the receipt
            // and rounded to 2 places. For example, debit 800 of Valor 1000 with 250 received
            // gives 200.00. A line with no customer is given customer id 0.
            LancamentoContabilBO.Partida partidaCredito = new LancamentoContabilBO.Partida() {
                IdClienteFornecedor = new int?(partidaDeOrigem.IdClienteFornecedor.HasValue ? partidaDeOrigem.IdClienteFornecedor.Value : 0),
                IdContaContabil = partidaDeOrigem.IdContaContabil,
                ValorCredito = new Decimal?(Decimal.Round(partidaDeOrigem.ValorDebito.Value / this.LancamentoContabil.Valor.Value * recebimento.ValorRecebido, 2))
            };
            lancamentoContabil.AdicionaPartida(partidaCredito);

            ContaContabilBO contaDeAdiantamento;
            // Invoices with a debit-note item prefer the expenses advance account. All other cases
            // prefer the customer advance account, and each choice falls back to the other when
            // its own is missing.
            if (this.Fatura != null && this.Fatura.Itens.Any<FaturaBO.Item>(i => i.TipoDeOrigem == "NOTA DE DÉBITO"))
                contaDeAdiantamento = contaDeAdiantamentosParaDespesas ?? contaDeAdiantamentosDeClientes;
            else
                contaDeAdiantamento = contaDeAdiantamentosDeClientes ?? contaDeAdiantamentosParaDespesas;

            // The debit is the full amount received, booked to the receipt's customer. It can
            // differ from the rounded proportional credit.
            LancamentoContabilBO.Partida partidaDebito = new LancamentoContabilBO.Partida() {
                IdClienteFornecedor = new int?(recebimento.IdCliente),
                IdContaContabil = contaDeAdiantamento.Id,
                ValorDebito = new Decimal?(recebimento.ValorRecebido)
            };
            lancamentoContabil.AdicionaPartida(partidaDebito);

            // Both adjustments are given the entry's Valor, which is the amount received, after
            // both lines have been added and before Valida runs.
            lancamentoContabil.AjustaDebitos(lancamentoContabil.Valor.Value);
            lancamentoContabil.AjustaCreditos(lancamentoContabil.Valor.Value);
            lancamentoContabil.Valida();
            return lancamentoContabil;
        }
    }
}
