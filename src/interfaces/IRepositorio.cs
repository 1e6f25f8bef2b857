/*
 * Gathers the domain's data stores behind one object. Each store is a get-only property typed by
 * its own repository interface, so a caller holding an IRepositorio can reach any store without
 * building it and cannot replace one through this contract. Besides the stores, the interface
 * exposes DatabaseName and two methods that act on the aggregate as a whole: SubmitChanges takes
 * nothing, and Associa takes a batch of BasicBO objects. The stores do not link to one another
 * here; any tie between them shows only in their own method signatures, as when the stock balance
 * store validates stock movements.
 */
using System.Collections.Generic;
using Domain.bo;

namespace Domain.interfaces
{
	/// <summary>
	/// A property added here with no default body must be implemented by every class that
	/// implements IRepositorio, so adding a store touches all implementations.
	/// </summary>
	public interface IRepositorio
	{
		/// <summary>
		/// Read-only string; nothing here fixes its format or whether it can be null or empty.
		/// </summary>
		string DatabaseName { get; }

		/// <summary>
		/// Transfers between accounts. Besides fetch, save and delete by id, the store offers
		/// AlteraData, which takes only an id and a new DateTime instead of a whole BO.
		/// </summary>
		ITransferenciaEntreContasRepository TransferenciasEntreContas { get; }

		IContaCorrenteRepository ContasCorrentes { get; }

		IMovimentacaoFinanceiraRepository MovimentacoesFinanceiras { get; }

		IAnoAgricolaRepository AnosAgricolas { get; }

		IContaContabilRepository ContasContabeis { get; }

		ILancamentoContabilRepository LancamentosContabeis { get; }

		IContratoDeMutuoRepository ContratosDeMutuo { get; }

		IPagamentoDeTituloRepository PagamentosDeTitulos { get; }

		/// <summary>
		/// Typed by IPagamentoDeTituloRepository1, a separate interface from the one behind
		/// PagamentosDeTitulos, so the two properties are not interchangeable and a caller must
		/// choose the one whose methods it needs.
		/// </summary>
		IPagamentoDeTituloRepository1 PagamentosDeTitulos1 { get; }

		IParametroDeSistemaRepository ParametrosDeSistema { get; }

		IEmpresaRepository Empresas { get; }

		IClienteFornecedorRepository ClientesFornecedores { get; }

		IGrauDeContaContabilRepository GrausDeContasContabeis { get; }

		IContaIRPFRepository ContasIRPF { get; }

		IAnimalRepository Animais { get; }

		IMovimentoDeRebanhoRepository MovimentosDeRebanho { get; }

		IMovimentoDeAnimalRepository MovimentosDeAnimais { get; }

		ITransferenciaDeAnimaisRepository TransferenciasDeAnimais { get; }

		/// <summary>
		/// Grain classification tables, addressed by int id for fetch and delete and saved as a
		/// whole TabelaDeClassificacaoDeGraosBO.
		/// </summary>
		ITabelaDeClassificacaoDeGraosRepository TabelasDeClassificacaoDeGraos { get; }

		/// <summary>
		/// Separate from Romaneios: this store fetches and saves one RomaneioDeEntradaBO by id,
		/// while Romaneios lists RomaneioBO by ids or by matching documents.
		/// </summary>
		IRomaneioDeEntradaRepository RomaneiosDeEntrada { get; }

		IMovimentoDeEstoqueRepository MovimentosDeEstoque { get; }

		IItemDeEstoqueRepository ItensDeEstoque { get; }

		IGrupoDeEstoqueRepository GruposDeEstoque { get; }

		ILavouraRepository Lavouras { get; }

		ILocalDeArmazenagemRepository LocaisDeArmazenagem { get; }

		ITalhaoRepository Talhoes { get; }

		IFazendaRepository Fazendas { get; }

		ICulturaRepository Culturas { get; }

		IVariedadeRepository Variedades { get; }

		/// <summary>
		/// Besides current and dated balance queries, this store owns the Valida overloads over
		/// stock movements, so movement checks go through it rather than through
		/// MovimentosDeEstoque.
		/// </summary>
		ISaldoDeEstoqueRepository SaldosDeEstoque { get; }

		ICentroDeCustoRepository CentrosDeCustos { get; }

		/// <summary>
		/// Reached two ways: through this store's own list, lookup, save and delete, and through
		/// its Cache property, which has its own Inclui, Altera and Exclui.
		/// </summary>
		IUnidadeDeMedidaRepository UnidadesDeMedida { get; }

		IParametrosDeIntegracaoFrotasRepository ParametrosDeIntegracaoFrotas { get; }

		INotaDeDebitoRepository NotasDeDebito { get; }

		IUnidadeDeNegocioRepository UnidadesDeNegocio { get; }

		IPesagemRepository Pesagens { get; }

		INotaFiscalDeCompraRepository NotasFiscaisDeCompra { get; }

		/// <summary>
		/// Includes a lookup by name and password and one for the session's user with no arguments,
		/// next to the usual id-based lookups.
		/// </summary>
		IUsuarioRepository Usuarios { get; }

		IPermissaoPorFuncionalidadeRepository PermissoesPorFuncionalidade { get; }

		IContaAPagarRepository ContasAPagar { get; }

		IEntregaDeCompraRepository EntregasDeCompras { get; }

		IHistoricoDeHorimetroOdometroRepository HistoricosDeHorimetrosOdometros { get; }

		ILancamentoIRPFRepository LancamentosIRPF { get; }

		IRecebimentoDeTituloRepository RecebimentosDeTitulos { get; }

		IDebitoDeContaAPagarRepository DebitosDeContasAPagar { get; }

		ICreditoDeContaAPagarRepository CreditosDeContasAPagar { get; }

		ICreditoDeContaAReceberRepository CreditosDeContasAReceber { get; }

		IFaturaRepository Faturas { get; }

		IAdiantamentoAFornecedorRepository AdiantamentosAFornecedores { get; }

		IContratoDeFinanciamentoRepository ContratosDeFinanciamento { get; }

		IRequisicaoDeCompraRepository RequisicoesDeCompras { get; }

		IFaturavelRepository Faturaveis { get; }

		IOrdemDeServicoRepository OrdensDeServicos { get; }

		IOperadorRepository Operadores { get; }

		IRacaAnimalRepository RacasAnimais { get; }

		/// <summary>
		/// The Caldanor stores below are grouped by that name; their contracts are only those of
		/// the listed interfaces.
		/// </summary>
		ILeituraCaldanorRepository LeiturasCaldanor { get; }

		IClienteCaldanorRepository ClientesCaldanor { get; }

		IExcecaoCaldanorRepository ExcecoesCaldanor { get; }

		IOrdemDeServicoCaldanorRepository OrdensDeServicosCaldanor { get; }

		IFaixaDePrazoDePagamentoRepository FaixasDePrazosDePagamento { get; }

		IOrdemDeCompraRepository OrdensDeCompras { get; }

		IRecebivelCartaoRepository RecebiveisCartao { get; }

		IItemDeImobilizadoRepository ItensDoImobilizado { get; }

		IContratoDeServicoAgricolaRepository ContratosDeServicosAgricolas { get; }

		IOperacaoAgricolaRepository OperacoesAgricolas { get; }

		INotaFiscalDeSaidaRepository NotasFiscaisDeSaida { get; }

		IConfirmacaoDeEntregaRepository ConfirmacoesDeEntrega { get; }

		IFaturaPadraoRepository FaturasPadrao { get; }

		IObrigacaoAgendadaRepository ObrigacoesAgendadas { get; }

		IObrigacaoRepository Obrigacoes { get; }

		IContratoDeServicosRepository ContratosDeServicos { get; }

		IContaDoBudgetRepository ContasDoBudget { get; }

		/// <summary>
		/// Exposes the lowest and highest cheque number per checking account, given the account's
		/// int id.
		/// </summary>
		ISequenciaDeChequesRepository SequenciasDeCheques { get; }

		IChequeRepository Cheques { get; }

		IChequeAEmitirRepository ChequesAEmitir { get; }

		IOrcamentoRepository Orcamentos { get; }

		IBudgetRepository Budgets { get; }

		IOrdemDeServicoFrotasRepository OrdensDeServicosFrotas { get; }

		IArquivoRepository Arquivos { get; }

		IOrigemDeIntegracaoRepository OrigensDeIntegracao { get; }

		IAutorizacaoDeLancamentoForaDoPrazoRepository AutorizacoesDeLancamentoForaDoPrazo { get; }

		IFaturaDeFornecedorRepository FaturasDeFornecedores { get; }

		IApropriacaoDoBudgetRepository ApropriacoesDoBudget { get; }

		IContratoDeVendaDeGraosRepository ContratosDeVendaDeGraos { get; }

		IContaAReceberRepository ContasAReceber { get; }

		IIntegracaoOSJMKRepository IntegracoesOSJMK { get; }

		IConsumoDeRacoesDaPecuariaRepository ConsumosDeRacoesDaPecuaria { get; }

		ILocalDePecuariaRepository LocaisDePecuaria { get; }

		IEventoDeIntegracaoFrotasRepository EventosDeIntegracaoFrotas { get; }

		IAutorizacaoDePagamentoRepository AutorizacoesDePagamento { get; }

		IBancoRepository Bancos { get; }

		IAtribuicaoDeObrigacaoRepository AtribuicoesDeObrigacoes { get; }


		/// <summary>
		/// Declares a CriaPool method beside its id lookup; ServicosISS declares the same pair.
		/// </summary>
		IUnidadeDaFederacaoRepository UnidadesDaFederacao { get; }


		IMunicipioRepository Municipios { get; }

		IExportacaoContabilRepository ExportacoesContabeis { get; }

		IExportacaoIRPFRepository ExportacoesIRPF { get; }

		IReciboRepository Recibos { get; }

		IOrdemDeCarregamentoDeRacaoRepository OrdensDeCarregamentoDeRacoes { get; }

		IBateladaDeRacaoRepository BateladasDeRacao { get; }

		IControleNotasFiscaisRepository ControlesNotasFiscais { get; }

		INotaFiscalDeServicosRepository NotasFiscaisDeServicos { get; }

		/// <summary>
		/// A store separate from PermissoesPorFuncionalidade. It fetches the latest version or one
		/// by id, and inserts and deletes versions, but declares no update.
		/// </summary>
		IVersaoDePermissaoPorFuncionalidadeRepository VersoesDePermissoesPorFuncionalidade { get; }

		ITransferenciaDeEstoqueRepository TransferenciasDeEstoque { get; }


		IEquivalenciaFornecedorRepository EquivalenciasFornecedores { get; }

		IRomaneioRepository Romaneios { get; }


		IAtivacaoDeCustosRepository AtivacoesDeCustos { get; }


		IClassificacaoDeProdutoRepository ClassificacoesDeProdutos { get; }


		IAnaliseDeMilhoRepository AnalisesDeMilho { get; }


		IGranjaRepository Granjas { get; }

		IFichaDeAplicacaoDeInsumosRepository FichasDeAplicacaoDeInsumos { get; }

		IFichaDeEstoqueRepository FichasDeEstoque { get; }

		IEventoRepository Eventos { get; }

		IInscricaoEstadualRepository InscricoesEstaduais { get; }

		IImpostoRepository Impostos { get; }

		IAnaliseDeSoloMacroRepository AnalisesDeSoloMacro { get; }

		IPerfilRepository Perfis { get; }

		IDocumentoEmMoedaEstrangeiraRepository DocumentosEmMoedaEstrangeira { get; }

		IInutilizacaoDeNFesRepository InutilizacoesDeNFes { get; }

		IExportacaoEFDRepository ExportacoesEFD { get; }

		IEnderecoDeEmpresaRepository EnderecosDeEmpresas { get; }

		IContabilistaRepository Contabilistas { get; }

		IAlteracaoParticipanteSpedRepository AlteracoesParticipantesSped { get; }

		IAlteracaoItemSpedRepository AlteracoesItensSped { get; }

		/// <summary>
		/// Besides lookups by screen, transaction and origin, it returns the id of the latest
		/// transaction as a plain int.
		/// </summary>
		ITransacaoRealizadaRepository TransacoesRealizadas { get; }

		IModeloDeEmailRepository ModelosDeEmails { get; }

		IContaDeEmailRepository ContasDeEmails { get; }

		INaturezaDeOperacaoRepository NaturezasDeOperacoes { get; }

		IServicoISSRepository ServicosISS { get; }

		IPesagemVacinacaoRepository PesagensVacinacoes { get; }

		ITipoDeManutencaoRepository TiposDeManutencoes { get; }

		IRegraDeManutencaoRepository RegrasDeManutencao { get; }

		IContaDeAdiantamentoRepository ContasDeAdiantamento { get; }

		IAnotacaoRepository Anotacoes { get; }

		ICfopRepository Cfops { get; }

		IImovelRuralRepository ImoveisRurais { get; }

		IEmpenhoRepository Empenhos { get; }

		IConhecimentoDeTransporteRepository ConhecimentosDeTransporte { get; }

		ICoberturaRepository Coberturas { get; }

		IInventarioDeRacoesEmGranjaRepository InventariosDeRacoesEmGranjas { get; }

		IAbastecimentoDeCombustivelRepository AbastecimentosDeCombustiveis { get; }

		IMovimentoDeImobilizadoRepository MovimentosDeImobilizado { get; }

		IResumoNFeRepository ResumosNFes { get; }

		IConciliacaoDeSaldoRepository ConciliacoesDeSaldos { get; }

		IIntegracaoDeNotaFiscalDeFornecedorRepository IntegracoesDeNotasFiscaisDeFornecedores { get; }

		IManutencaoAgendadaRepository ManutencoesAgendadas { get; }

		IFolhaDePagamentoRepository FolhasDePagamento { get; }

		IMoedaRepository Moedas { get; }

		/// <summary>
		/// Kept apart from Moedas: values are fetched by their own id, as the latest for a
		/// currency, or for a currency on a given date.
		/// </summary>
		IValorDeMoedaRepository ValoresDeMoedas { get; }

		IImportacaoDeDadosRepository ImportacoesDeDados { get; }

		IExportacaoDeDadosRepository ExportacoesDeDados { get; }

		IPermissaoDeAcessoAEmpresaRepository PermissoesDeAcessoAEmpresas { get; }

		IPermissaoDeAcessoAContaCorrenteRepository PermissoesDeAcessoAContasCorrentes { get; }

		IPermissaoDeAcessoALocalDeArmazenagemRepository PermissoesDeAcessoALocaisDeArmazenagem { get; }

		IFormulaDeRacaoRepository FormulasDeRacoes { get; }

		IParametroDeFolhaDePagamentoRepository ParametrosDeFolhaDePagamento { get; }

		ICustoFabrilRacoesRepository CustosFabrisRacoes { get; }

		IEventoDeFolhaDePagamentoRepository EventosDeFolhaDePagamento { get; }

		IQuebraTecnicaRepository QuebrasTecnicas { get; }

		IReciboDeServicosRepository RecibosDeServicos { get; }

		IApontamentoDeMaoDeObraRepository ApontamentosDeMaoDeObra { get; }

		ITabelaDeCustosDeRecepcaoRepository TabelasDeCustosDeRecepcao { get; }

		ICustoDeArmazenagemRepository CustosDeArmazenagem { get; }

		IMDFeRepository MDFes { get; }

		IProprietarioDeVeiculoRepository ProprietariosDeVeiculos { get; }

		IVeiculoRepository Veiculos { get; }

		ICondutorRepository Condutores { get; }

		IPedidoDeVendaRepository PedidosDeVenda { get; }

		/// <summary>
		/// Takes no arguments and returns nothing, so a caller gets no status back, and a failure
		/// can only show as an exception.
		/// </summary>
		void SubmitChanges();
		/// <summary>
		/// Takes a whole sequence of BasicBO at once. The contract says nothing about null or empty
		/// sequences, so callers should not rely on either being accepted.
		/// </summary>
		void Associa(IEnumerable<BasicBO> bos);
	}
}
