/*
 * Holds a card receivable and turns it into an accounting entry;
 * RecebivelCartaoFactory.CriaRecebivel fills one from a service-order budget. Contabiliza first
 * looks up three parameterised accounts through ConsultaContaParametrizada, then builds a
 * LancamentoContabilBO with a credit of the gross value to the customer, a debit of the net value
 * to the operator and, when non-zero, a debit of the commission. It validates that entry and only
 * then stores it in LancamentoContabil.
 */
using System;
using Domain.bo;
using Domain.ContabilidadeGerencial;

namespace Domain.Financeiro
{
	/// <summary>
	/// What the card operator owes for a service order its customer paid by card: the gross value
	/// less the operator's commission, due some days after the order was invoiced.
	/// </summary>
	public class RecebivelCartaoBO : BasicBO
	{
		private int idEmpresa;

		public int IdEmpresa
		{
			get { return idEmpresa; }
			set
			{
				if (idEmpresa == value)
					return;

				idEmpresa = value;
				OnPropertyChanged(nameof(IdEmpresa));
			}
		}

		private int idCliente;

		public int IdCliente
		{
			get { return idCliente; }
			set
			{
				if (idCliente == value)
					return;

				idCliente = value;
				OnPropertyChanged(nameof(IdCliente));
			}
		}

		private int idOperadora;

		public int IdOperadora
		{
			get { return idOperadora; }
			set
			{
				if (idOperadora == value)
					return;

				idOperadora = value;
				OnPropertyChanged(nameof(IdOperadora));
			}
		}

		private string origem;

		public string Origem
		{
			get { return origem; }
			set
			{
				if (origem == value)
					return;

				origem = value;
				OnPropertyChanged(nameof(Origem));
			}
		}

		private int idOrigem;

		public int IdOrigem
		{
			get { return idOrigem; }
			set
			{
				if (idOrigem == value)
					return;

				idOrigem = value;
				OnPropertyChanged(nameof(IdOrigem));
			}
		}

		private string numeroDocumento;

		public string NumeroDocumento
		{
			get { return numeroDocumento; }
			set
			{
				if (numeroDocumento == value)
					return;

				numeroDocumento = value;
				OnPropertyChanged(nameof(NumeroDocumento));
			}
		}

		private DateTime dataDeEmissao;

		public DateTime DataDeEmissao
		{
			get { return dataDeEmissao; }
			set
			{
				if (dataDeEmissao == value)
					return;

				dataDeEmissao = value;
				OnPropertyChanged(nameof(DataDeEmissao));
			}
		}

		private DateTime dataDeVencimento;

		public DateTime DataDeVencimento
		{
			get { return dataDeVencimento; }
			set
			{
				if (dataDeVencimento == value)
					return;

				dataDeVencimento = value;
				OnPropertyChanged(nameof(DataDeVencimento));
			}
		}

		/// <summary>
		/// Gross value; the factory sets ValorLiquido to this minus ValorDaComissao, which keeps
		/// the entry built by Contabiliza balanced.
		/// </summary>
		private decimal valorBruto;

		public decimal ValorBruto
		{
			get { return valorBruto; }
			set
			{
				if (valorBruto == value)
					return;

				valorBruto = value;
				OnPropertyChanged(nameof(ValorBruto));
			}
		}

		/// <summary>
		/// A percent figure, e.g. 3.5 for 3.5%; the factory divides it by 100 before applying it.
		/// </summary>
		private decimal percentagemDeComissao;

		public decimal PercentagemDeComissao
		{
			get { return percentagemDeComissao; }
			set
			{
				if (percentagemDeComissao == value)
					return;

				percentagemDeComissao = value;
				OnPropertyChanged(nameof(PercentagemDeComissao));
			}
		}

		private decimal valorDaComissao;

		public decimal ValorDaComissao
		{
			get { return valorDaComissao; }
			set
			{
				if (valorDaComissao == value)
					return;

				valorDaComissao = value;
				OnPropertyChanged(nameof(ValorDaComissao));
			}
		}

		private decimal valorLiquido;

		public decimal ValorLiquido
		{
			get { return valorLiquido; }
			set
			{
				if (valorLiquido == value)
					return;

				valorLiquido = value;
				OnPropertyChanged(nameof(ValorLiquido));
			}
		}

		private LancamentoContabilBO lancamentoContabil;

		public LancamentoContabilBO LancamentoContabil
		{
			get { return lancamentoContabil; }
			set
			{
				// Static object.Equals counts null against null as unchanged; otherwise the
				// current entry's Equals decides.
				if (Equals(lancamentoContabil, value))
					return;

				lancamentoContabil = value;
				OnPropertyChanged(nameof(LancamentoContabil));
			}
		}

		/// <summary>
		/// Builds the accounting entry of the receivable and keeps it in LancamentoContabil: the
		/// customer's receivable is credited for the gross value, the operator's receivable is
		/// debited for the net value and the commission expense for the commission. Throws when
		/// one of the accounts is not set or the entry does not pass validation.
		/// </summary>
		public void Contabiliza()
		{
			// All three accounts are looked up before anything is built, so a missing parameter
			// throws without touching LancamentoContabil; the commission account is required even
			// when ValorDaComissao is zero.
			var contaClientes = ConsultaContaParametrizada("CONTA_CONTABIL_CLIENTES", "clientes");

			var contaRecebiveis = ConsultaContaParametrizada("CONTA_CONTABIL_RECEBIVEIS_CARTAO",
				"recebíveis de cartão");

			var contaComissao = ConsultaContaParametrizada("CONTA_CONTABIL_COMISSAO_OPERADORA_CARTAO",
				"comissões da operadora de cartão");

			// Repositorio is handed on so the entry reads from the same repository; IdOrigem
			// copies this receivable's Id as it stands when Contabiliza runs.
			var lancamento = new LancamentoContabilBO
			{
				DataReferencia = DataDeEmissao,
				Historico = string.Format("RECEBÍVEL DE CARTÃO REF. OS {0} VENC.{1:dd/MM/yyyy}",
					NumeroDocumento, DataDeVencimento),
				IdEmpresa = IdEmpresa,
				IdOrigem = Id,
				NumeroDocumento = NumeroDocumento,
				Origem = "RecebivelCartao",
				Valor = ValorBruto,
				Repositorio = repositorio
			};

			// Credit side: the customer's receivable is cleared for the full gross amount, e.g.
			// 1000.00.
			lancamento.AdicionaPartida(new LancamentoContabilBO.Partida
			{
				IdClienteFornecedor = IdCliente,
				IdContaContabil = contaClientes.Id,
				ValorCredito = ValorBruto
			});

			// Debit side: the operator now owes the net, e.g. 965.00 of 1000.00 at 3.5%.
			lancamento.AdicionaPartida(new LancamentoContabilBO.Partida
			{
				IdClienteFornecedor = IdOperadora,
				IdContaContabil = contaRecebiveis.Id,
				ValorDebito = ValorLiquido
			});

			// A zero commission adds no line; otherwise the 35.00 of the example goes here, so
			// debits of 965.00 + 35.00 match the 1000.00 credit.
			if (ValorDaComissao != decimal.Zero)
			{
				lancamento.AdicionaPartida(new LancamentoContabilBO.Partida
				{
					IdContaContabil = contaComissao.Id,
					ValorDebito = ValorDaComissao
				});
			}

			// Validation runs before the assignment, so a failing entry throws and leaves any
			// previous LancamentoContabil in place.
			lancamento.Valida();

			LancamentoContabil = lancamento;
		}

		/// <summary>
		/// Returns the account stored under the named parameter, or throws when the repository
		/// finds none; descricao only feeds the error message.
		/// </summary>
		private ContaContabilBO ConsultaContaParametrizada(string nomeDoParametro, string descricao)
		{
			var conta = repositorio.ContasContabeis.ConsultaContaParametrizada(nomeDoParametro);

			if (conta == null)
			{
				// The message names the parameter so the user knows which entry to fill in on the
				// parameters screen.
				throw new Exception($"A conta contábil de {descricao} não foi encontrada. Verifique se o " +
					$"seu código reduzido foi informado na tela de parâmetros ({nomeDoParametro}) e se a " +
					"mesma existe no plano de contas!");
			}

			return conta;
		}
	}
}
