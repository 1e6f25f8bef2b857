/*
 * Sorts imported client records and service orders into entities to be saved, or into a list of
 * exceptions for records that cannot be used. For a client, the operation code decides whether its
 * CNPJ/CPF must already be known. For each billed service order, each qualifying budget yields a
 * purchase order; when the supplier's rebate form is billing, it also yields a rebate billing item
 * and a card receivable. System parameters and registered records are read from the repository on
 * first use, kept in fields, and throw when missing, which stops the import. Result lists and
 * counters call AlteraEstado only when a property is assigned a different value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.bo;
using Domain.Compras;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.Vendas;
using Domain.interfaces;
using static Constants.Constants;

namespace Domain.Caldanor
{
    public class LeituraCaldanorBO : BasicBO
    {
        /// <summary>
        /// A single factory instance builds the exception records for both imports.
        /// </summary>
        private readonly ExcecaoCaldanorFactory excecaoFactory = new ExcecaoCaldanorFactory();

        /// <summary>
        /// Leaves repositorio unassigned, so it must be set before Importa or any parameter
        /// property is used.
        /// </summary>
        public LeituraCaldanorBO()
        {
        }

        public LeituraCaldanorBO(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Adds each accepted client to Clientes and each rejected one to Excecoes. Both lists must
        /// already be assigned, because the method adds to them directly. A client's outcome
        /// depends on its operation code, on whether its CNPJ/CPF is known, and on its own
        /// validation.
        /// </summary>
        public void Importa(IEnumerable<ClienteCaldanorBO> clientes)
        {
            // The set of known CNPJ/CPF values is loaded once per call. ToDictionary throws if the
            // repository returns the same value twice.
            var cnpjsCPfs = repositorio.ClientesFornecedores
                .ListaCnpjsCPfsDeClientes().ToDictionary(c => c, c => c);

            foreach (var cliente in clientes)
            {
                // The account is set before any check, so rejected clients carry it too. The first
                // access reads the parameter and throws if it is missing, before any client is
                // sorted.
                cliente.IdContaContabil = ContaContabilClientes.Id;

                // The lookup sees the repository's values plus the clients accepted earlier in
                // this same batch.
                var jaExiste = cnpjsCPfs.ContainsKey(cliente.CnpjCpf);

                switch (cliente.Operacao)
                {
                    case "I":
                        // An inclusion is refused when the document is already registered or was
                        // already included earlier in the batch.
                        if (jaExiste)
                        {
                            Excecoes.Add(excecaoFactory
                                .CriaExcecaoDeClienteJaCadastrado(cliente));

                            continue;
                        }
                        break;

                    case "A":
                        // An alteration needs an existing record and then goes through the same
                        // validation as an inclusion.
                        if (!jaExiste)
                        {
                            Excecoes.Add(excecaoFactory
                                .CriaExcecaoDeClienteNaoCadastrado(cliente));

                            continue;
                        }
                        break;

                    // An exclusion only needs the document to exist. It skips Valida and leaves
                    // the lookup unchanged.
                    case "E":
                        if (!jaExiste)
                        {
                            Excecoes.Add(excecaoFactory
                                .CriaExcecaoDeClienteNaoCadastrado(cliente));

                            continue;
                        }

                        Clientes.Add(cliente);

                        continue;

                    // Any code other than I, A or E is reported as unsupported, and the client is
                    // neither validated nor added.
                    default:
                        Excecoes.Add(excecaoFactory
                            .CriaExcecaoDeOperacaoNaoSuportada(cliente));

                        continue;
                }

                // Only inclusions and valid alterations reach this point.
                var erros = cliente.Valida();

                if (erros.Any())
                {
                    // Only the first validation error is recorded, even when Valida reports
                    // several.
                    Excecoes.Add(excecaoFactory
                        .CriaExcecao(cliente, erros[0]));
                }
                else
                {
                    Clientes.Add(cliente);

                    if (!jaExiste)
                        cnpjsCPfs.Add(cliente.CnpjCpf, cliente.CnpjCpf);
                }
            }
        }

        /// <summary>
        /// Only orders in the Faturada situation are processed; the others are skipped without an
        /// exception. An order stops at its first failed check: validation, then the client's CNPJ.
        /// Each of its budgets is then checked separately, so one rejected budget does not block
        /// the others of the same order.
        /// </summary>
        public void Importa(IEnumerable<OrdemDeServicoCaldanorBO> ordens)
        {
            // ToLookup accepts repeated CNPJs, and its indexer returns an empty sequence for an
            // unknown key, so the FirstOrDefault calls below give null instead of throwing.
            var clientesPorCnpj = repositorio.ClientesFornecedores
                .ListaClientesComCnpj().ToLookup(f => f.Cnpj);

            var fornecedoresPorCnpj = repositorio.ClientesFornecedores
                .ListaFornecedoresComCnpj().ToLookup(f => f.Cnpj);

            // Builds the rebate billing item for one budget. IdCliente and IdSacado are both the
            // supplier, and the origin is the OS number. DataDeFaturamento must have a value,
            // because Value is read directly.
            FaturavelBO criaFaturavel(OrdemDeServicoCaldanorBO ordemDeServico,
                OrdemDeServicoCaldanorBO.Orcamento orcamento, int idFornecedor,
                decimal percentagemDeRebateMateriais, decimal percentagemDeRebateServicos)
            {
                // A missing parts value counts as zero. For example, parts of 1234.50 at 3 percent
                // give 37.035, which Math.Round rounds half to even, giving 37.04.
                var valorDosRebateDoMateriais = orcamento.ValorDasPecas.GetValueOrDefault() *
                    (percentagemDeRebateMateriais / 100m);

                valorDosRebateDoMateriais = Math.Round(valorDosRebateDoMateriais, 2);

                // Services are computed and rounded separately, so ValorTotal is the sum of two
                // already-rounded amounts.
                var valorDosRebateDosServicos = orcamento.ValorDosServicos.GetValueOrDefault() *
                    (percentagemDeRebateServicos / 100m);

                valorDosRebateDosServicos = Math.Round(valorDosRebateDosServicos, 2);

                var faturavel = new FaturavelBO
                {
                    DataDeVencimento = System.DateTime.Today,                    
                    Descricao = $"Rebate sobre a OS {orcamento.NumeroDaOS}",
                    IdCliente = idFornecedor,                    
                    IdEmpresa = IdEmpresa,
                    IdOrigem = orcamento.NumeroDaOS,
                    Origem = "Rebate",
                    Situacao = "Aguardando encaminhamento",                    
                    IdSacado = idFornecedor,
                    ValorMateriais = valorDosRebateDoMateriais,
                    ValorServicos = valorDosRebateDosServicos,
                    ValorTotal = valorDosRebateDoMateriais + valorDosRebateDosServicos,
                    PlacaOuIdentificacao = ordemDeServico.PlacaOuIdentificacao,
                    DataDeCriacao = ordemDeServico.DataDeFaturamento.Value.Date,
                };

                return faturavel;
            }

            foreach (var ordem in ordens)
            {
                if (ordem.SituacaoDaOS != "Faturada")
                    continue;

                // Validation runs only on billed orders, and only the first error is recorded.
                var erros = ordem.Valida();

                // An order that fails validation is recorded as an exception and not imported.
                if (erros.Any())
                {
                    Excecoes.Add(excecaoFactory.CriaExcecao(ordem, erros[0]));

                    continue;
                }

                // When several clients share the CNPJ, the first one returned is used.
                var cliente = clientesPorCnpj[ordem.CnpjDoCliente].FirstOrDefault();

                if (cliente is null)
                {
                    Excecoes.Add(excecaoFactory.CriaExcecaoDeClienteNaoCadastrado(ordem));

                    continue;
                }

                // Each check below records its own exception and moves on to the next budget of
                // the same order.
                foreach (var orcamento in ordem.Orcamentos)
                {
                    var fornecedor = fornecedoresPorCnpj[orcamento.CnpjDoFornecedor].FirstOrDefault();

                    if (fornecedor is null)
                    {
                        Excecoes.Add(excecaoFactory
                            .CriaExcecaoDeFornecedorNaoCadastrado(ordem, orcamento));

                        continue;
                    }

                    // An empty rebate form and the NaoSeAplica form are treated alike.
                    if (string.IsNullOrEmpty(fornecedor.FormaDeLancamentoDosRebates) ||
                        (fornecedor.FormaDeLancamentoDosRebates == FormasDeLancamentoDeRebates.NaoSeAplica))
                    {
                        Excecoes.Add(excecaoFactory
                            .CriaExcecaoDeFormaDeRebateNaoDefinida(ordem, orcamento));

                        continue;
                    }

                    // A percentage of zero is refused only for a part that has a positive value.
                    // Parts of 500 with 0 percent materials is rejected, while parts of 0 with 0
                    // percent is accepted. A null value compares as not greater than zero.
                    if ((orcamento.ValorDasPecas > 0 && fornecedor.PercentagemDeRebateMateriais == 0) ||
                        (orcamento.ValorDosServicos > 0 && fornecedor.PercentagemDeRebateServicos == 0))
                    {
                        Excecoes.Add(excecaoFactory
                            .CriaExcecaoDePercentagemDeRebateNaoDefinida(ordem, orcamento));

                        continue;
                    }

                    // A purchase order is created for every budget that passes the checks,
                    // whatever the rebate form.
                    var ordemDeCompraFactory = new OrdemDeCompraFactory();

                    // The parameter properties in the argument list are read here the first time.
                    // If one is missing, the exception leaves the items added earlier in the
                    // lists.
                    var ordemDeCompra = ordemDeCompraFactory.Cria(ordem, orcamento,
                    IdEmpresa, cliente.Id, fornecedor, ItemDeEstoquePecas,
                    ItemDeEstoqueServicos, DiasDePrazoFornecedores);

                    // The repository reference is passed on to the created entity.
                    ordemDeCompra.Repositorio = repositorio;

                    OrdensDeCompras.Add(ordemDeCompra);

                    // A billing item and a card receivable are created for every qualifying
                    // budget. The receivable's value is that budget's parts and services.
                    if (fornecedor.FormaDeLancamentoDosRebates == FormasDeLancamentoDeRebates.Faturamento)
                    {
                        // The percentages come from the supplier record, the same ones checked
                        // above.
                        var faturavel = criaFaturavel(ordem, orcamento, fornecedor.Id,
                            fornecedor.PercentagemDeRebateMateriais,
                            fornecedor.PercentagemDeRebateServicos);

                        Faturaveis.Add(faturavel);

                        var recebivelFactory = new RecebivelCartaoFactory();

                        // The card operator, its payment term and its commission are also lazily
                        // read parameters, so a missing one throws only when the first
                        // billing-form budget is reached.
                        var recebivel = recebivelFactory.CriaRecebivel(ordem, orcamento,
                            IdEmpresa, cliente.Id, IdOperadora, DiasDePrazoRecebiveis,
                            ComissaoDaOperadora);

                        // Repositorio is assigned before Contabiliza is called on the receivable.
                        recebivel.Repositorio = repositorio;

                        recebivel.Contabiliza();

                        Recebiveis.Add(recebivel);
                    }
                }
            }
        }

        #region Atributos e propriedades

        #region Parâmetros de sistema

        /// <summary>
        /// Null means not read yet. After the first successful read, the cached value is returned
        /// without asking the repository again.
        /// </summary>
        private int? idEmpresa;

        /// <summary>
        /// The company id is read from the CALDANOR_ID_EMPRESA parameter. A result of zero is
        /// treated as not configured and throws.
        /// </summary>
        private int IdEmpresa
        {
            get
            {
                if (idEmpresa != null)
                    return idEmpresa.Value;

                idEmpresa = repositorio.ParametrosDeSistema
                    .ValorDeParametroAsInt("CALDANOR_ID_EMPRESA");

                if (idEmpresa == 0)
                {
                    throw new System.Exception("Empresa titular não parametrizada!");
                }

                return idEmpresa.Value;
            }
        }

        private int? diasDePrazoFornecedores;

        /// <summary>
        /// The supplier payment term is passed to every purchase order. Zero days is treated as not
        /// configured.
        /// </summary>
        private int DiasDePrazoFornecedores
        {
            get
            {
                if (diasDePrazoFornecedores != null)
                    return diasDePrazoFornecedores.Value;

                diasDePrazoFornecedores = repositorio.ParametrosDeSistema
                    .ValorDeParametroAsInt("CALDANOR_DIAS_DE_PRAZO_FORNECEDORES");

                if (diasDePrazoFornecedores == 0)
                {
                    throw new System.Exception("Prazo para pagamento dos fornecedores não parametrizado!");
                }

                return diasDePrazoFornecedores.Value;
            }
        }

        private int? idOperadora;

        /// <summary>
        /// The card operator id is used only for receivables, so it is read only when a
        /// billing-form budget appears.
        /// </summary>
        private int IdOperadora
        {
            get
            {
                if (idOperadora != null)
                    return idOperadora.Value;

                idOperadora = repositorio.ParametrosDeSistema
                    .ValorDeParametroAsInt("CALDANOR_ID_OPERADORA_CARTAO");

                if (idOperadora == 0)
                {
                    throw new System.Exception("Operadora de cartão não parametrizada!");
                }

                return idOperadora.Value;
            }
        }

        private int? diasDePrazoRecebiveis;

        /// <summary>
        /// The receivable term is read on first use, and zero days throws.
        /// </summary>
        private int DiasDePrazoRecebiveis
        {
            get
            {
                if (diasDePrazoRecebiveis != null)
                    return diasDePrazoRecebiveis.Value;

                diasDePrazoRecebiveis = repositorio.ParametrosDeSistema
                    .ValorDeParametroAsInt("CALDANOR_DIAS_DE_PRAZO_RECEBIVEIS");

                if (diasDePrazoRecebiveis == 0)
                {
                    throw new System.Exception("Prazo para recebimento da operadora não parametrizado!");
                }

                return diasDePrazoRecebiveis.Value;
            }
        }

        private decimal? comissaoDaOperadora;

        /// <summary>
        /// The commission is read as a decimal, and an exact zero throws.
        /// </summary>
        private decimal ComissaoDaOperadora
        {
            get
            {
                if (comissaoDaOperadora != null)
                    return comissaoDaOperadora.Value;

                comissaoDaOperadora = repositorio.ParametrosDeSistema
                    .ValorDeParametroAsDecimal("CALDANOR_COMISSAO_OPERADORA");

                if (comissaoDaOperadora == 0)
                {
                    throw new System.Exception("Comissão da operadora não parametrizada!");
                }

                return comissaoDaOperadora.Value;
            }
        }

        #endregion Parâmetros de sistema

        #region Cadastros registrados

        private ContaContabilBO contaContabilClientes;

        /// <summary>
        /// The parameterized account is looked up by key, and a null result throws. It is assigned
        /// to every client read by Importa.
        /// </summary>
        private ContaContabilBO ContaContabilClientes
        {
            get
            {
                if (contaContabilClientes != null)
                    return contaContabilClientes;
                    
                contaContabilClientes = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CLIENTES");

                if (contaContabilClientes is null)
                {
                    throw new System.Exception("Conta de clientes não parametrizada!");
                }

                return contaContabilClientes;
            }
        }

        private ItemDeEstoqueBO itemDeEstoquePecas;

        /// <summary>
        /// Takes two steps: the parameter gives an item id, where zero throws, and then the item
        /// itself is loaded, where a missing record throws with a different message.
        /// </summary>
        private ItemDeEstoqueBO ItemDeEstoquePecas
        {
            get
            {
                if (itemDeEstoquePecas != null)
                    return itemDeEstoquePecas;

                var idItemDeEstoquePecas = repositorio.ParametrosDeSistema
                    .ValorDeParametroAsInt("CALDANOR_ID_ITEM_DE_ESTOQUE_PECAS");

                if (idItemDeEstoquePecas == 0)
                {
                    throw new System.Exception("Descrição padrão para ordens de compras " +
                        "de peças não informada na tela de parâmetros!");
                }

                itemDeEstoquePecas = repositorio.ItensDeEstoque.Consulta(idItemDeEstoquePecas);

                if (itemDeEstoquePecas == null)
                {
                    throw new System.Exception("Descrição padrão para ordens de compras " +
                        "de peças não consta no cadastro!");
                }

                return itemDeEstoquePecas;
            }
        }

        private ItemDeEstoqueBO itemDeEstoqueServicos;

        /// <summary>
        /// Mirrors the parts item, using the services parameter.
        /// </summary>
        private ItemDeEstoqueBO ItemDeEstoqueServicos
        {
            get
            {
                if (itemDeEstoqueServicos != null)
                    return itemDeEstoqueServicos;

                var idItemDeEstoqueServicos = repositorio.ParametrosDeSistema
                    .ValorDeParametroAsInt("CALDANOR_ID_ITEM_DE_ESTOQUE_SERVICOS");

                if (idItemDeEstoqueServicos == 0)
                {
                    throw new System.Exception("Descrição padrão para ordens de compras " +
                        "de serviços não informada na tela de parâmetros!");
                }

                itemDeEstoqueServicos =
                    repositorio.ItensDeEstoque.Consulta(idItemDeEstoqueServicos);

                if (itemDeEstoqueServicos == null)
                {
                    throw new System.Exception("Descrição padrão para ordens de compras " +
                        "de serviços não consta no cadastro!");
                }

                return itemDeEstoqueServicos;
            }
        }

        #endregion Cadastros registrados

        /// <summary>
        /// Only the getter is overridden, so Id cannot be set through this type.
        /// </summary>
        public override int Id { get => base.Id; }


        private System.DateTime dataEHora;

        /// <summary>
        /// Assigning the same date and time does not call AlteraEstado.
        /// </summary>
        public System.DateTime DataEHora
        {
            get => dataEHora;
            set
            {
                if (System.DateTime.Equals(dataEHora, value))
                    return;

                dataEHora = value;
                AlteraEstado(NomesDePropriedades.DataEHora);
            }
        }

        private int ultimaSequenciaDeCliente;

        /// <summary>
        /// Like the other counters, the setter returns early when the value is unchanged, so only a
        /// real change is recorded.
        /// </summary>
        public int UltimaSequenciaDeCliente
        {
            get => ultimaSequenciaDeCliente;
            set
            {
                if (ultimaSequenciaDeCliente == value)
                    return;

                ultimaSequenciaDeCliente = value;
                AlteraEstado(NomesDePropriedades.UltimaSequenciaDeCliente);
            }
        }

        private int ultimaSequenciaDeOrdemDeServico;

        public int UltimaSequenciaDeOrdemDeServico
        {
            get => ultimaSequenciaDeOrdemDeServico;
            set
            {
                if (ultimaSequenciaDeOrdemDeServico == value)
                    return;

                ultimaSequenciaDeOrdemDeServico = value;
                AlteraEstado(NomesDePropriedades.UltimaSequenciaDeOrdemDeServico);
            }
        }

        private int ultimaSequenciaDeOrcamento;

        public int UltimaSequenciaDeOrcamento
        {
            get => ultimaSequenciaDeOrcamento;
            set
            {
                if (ultimaSequenciaDeOrcamento == value)
                    return;

                ultimaSequenciaDeOrcamento = value;
                AlteraEstado(NomesDePropriedades.UltimaSequenciaDeOrcamento);
            }
        }

        private int numeroDeOrdensDeServico;

        public int NumeroDeOrdensDeServico
        {
            get => numeroDeOrdensDeServico;
            set
            {
                if (numeroDeOrdensDeServico == value)
                    return;

                numeroDeOrdensDeServico = value;
                AlteraEstado(NomesDePropriedades.NumeroDeOrdensDeServico);
            }
        }

        private int numeroDeOrcamentos;

        public int NumeroDeOrcamentos
        {
            get => numeroDeOrcamentos;
            set
            {
                if (numeroDeOrcamentos == value)
                    return;

                numeroDeOrcamentos = value;
                AlteraEstado(NomesDePropriedades.NumeroDeOrcamentos);
            }
        }

        private int numeroDeClientes;

        public int NumeroDeClientes
        {
            get => numeroDeClientes;
            set
            {
                if (numeroDeClientes == value)
                    return;

                numeroDeClientes = value;
                AlteraEstado(NomesDePropriedades.NumeroDeClientes);
            }
        }

        private int numeroDeExcecoes;

        public int NumeroDeExcecoes
        {
            get => numeroDeExcecoes;
            set
            {
                if (numeroDeExcecoes == value)
                    return;

                numeroDeExcecoes = value;
                AlteraEstado(NomesDePropriedades.NumeroDeExcecoes);
            }
        }

        private List<ClienteCaldanorBO> clientes;

        /// <summary>
        /// Equals compares the list references. Adding items, as Importa does, never calls
        /// AlteraEstado; only assigning a different list does.
        /// </summary>
        public List<ClienteCaldanorBO> Clientes
        {
            get => clientes;
            set
            {
                if (Equals(clientes, value))
                    return;

                clientes = value;
                AlteraEstado(NomesDePropriedades.Clientes);
            }
        }

        private List<OrdemDeCompraBO> ordensDeCompras;

        public List<OrdemDeCompraBO> OrdensDeCompras
        {
            get => ordensDeCompras;
            set
            {
                if (Equals(ordensDeCompras, value))
                    return;

                ordensDeCompras = value;
                AlteraEstado(NomesDePropriedades.OrdensDeCompras);
            }
        }

        private List<FaturavelBO> faturaveis;

        public List<FaturavelBO> Faturaveis
        {
            get => faturaveis;
            set
            {
                if (Equals(faturaveis, value))
                    return;

                faturaveis = value;
                AlteraEstado(NomesDePropriedades.Faturaveis);
            }
        }

        private List<RecebivelCartaoBO> recebiveis;

        public List<RecebivelCartaoBO> Recebiveis
        {
            get => recebiveis;
            set
            {
                if (Equals(recebiveis, value))
                    return;

                recebiveis = value;
                AlteraEstado(NomesDePropriedades.Recebiveis);
            }
        }

        private List<ExcecaoCaldanorBO> excecoes;

        /// <summary>
        /// Importa adds a rejected record here for each failed check.
        /// </summary>
        public List<ExcecaoCaldanorBO> Excecoes
        {
            get => excecoes;
            set
            {
                if (Equals(excecoes, value))
                    return;

                excecoes = value;
                AlteraEstado(NomesDePropriedades.Excecoes);
            }
        }

        #endregion Atributos e propriedades
    }
}
