/*
 * Holds a fleet service order as change-notifying properties: identifiers and text fields, plus
 * parts and services amounts. Each amount is paired with a rebate percentage and a contractual
 * discount. The class only stores values, and no method here applies a rebate or a discount. Every
 * setter notifies only when the new value differs from the stored one. The nested Orcamento keeps
 * a budget's numbers and its parts and services amounts.
 */
using System;
using Domain.bo;

namespace Domain.Compras
{
	/// <summary>
	/// A service order read from the fleet system, with the values that purchase orders and billables are built from.
	/// </summary>
	public class OrdemDeServicoFrotasBO : BasicBO
	{
		private int numeroDaOS;

		public int NumeroDaOS
		{
			get { return numeroDaOS; }
			set
			{
				if (numeroDaOS == value)
					return;

				numeroDaOS = value;
				OnPropertyChanged(nameof(NumeroDaOS));
			}
		}

		private DateTime dataDeFaturamento;

		/// <summary>
		/// Non-nullable, so an order whose date was never filled holds DateTime.MinValue rather
		/// than a missing value.
		/// </summary>
		public DateTime DataDeFaturamento
		{
			get { return dataDeFaturamento; }
			set
			{
				if (dataDeFaturamento == value)
					return;

				dataDeFaturamento = value;
				OnPropertyChanged(nameof(DataDeFaturamento));
			}
		}

		private string placaOuIdentificacao;

		public string PlacaOuIdentificacao
		{
			get { return placaOuIdentificacao; }
			set
			{
				if (placaOuIdentificacao == value)
					return;

				placaOuIdentificacao = value;
				OnPropertyChanged(nameof(PlacaOuIdentificacao));
			}
		}

		private string nomeCentroDeCusto;

		public string NomeCentroDeCusto
		{
			get { return nomeCentroDeCusto; }
			set
			{
				if (nomeCentroDeCusto == value)
					return;

				nomeCentroDeCusto = value;
				OnPropertyChanged(nameof(NomeCentroDeCusto));
			}
		}

		private string nomeDepartamento;

		public string NomeDepartamento
		{
			get { return nomeDepartamento; }
			set
			{
				if (nomeDepartamento == value)
					return;

				nomeDepartamento = value;
				OnPropertyChanged(nameof(NomeDepartamento));
			}
		}

		private string nomeUnidade;

		public string NomeUnidade
		{
			get { return nomeUnidade; }
			set
			{
				if (nomeUnidade == value)
					return;

				nomeUnidade = value;
				OnPropertyChanged(nameof(NomeUnidade));
			}
		}

		/// <summary>
		/// Kept as text, so leading zeros and separators stay exactly as assigned.
		/// </summary>
		private string numeroDaNotaDeEmpenho;

		public string NumeroDaNotaDeEmpenho
		{
			get { return numeroDaNotaDeEmpenho; }
			set
			{
				if (numeroDaNotaDeEmpenho == value)
					return;

				numeroDaNotaDeEmpenho = value;
				OnPropertyChanged(nameof(NumeroDaNotaDeEmpenho));
			}
		}

		private string numeroDaDotacao;

		public string NumeroDaDotacao
		{
			get { return numeroDaDotacao; }
			set
			{
				if (numeroDaDotacao == value)
					return;

				numeroDaDotacao = value;
				OnPropertyChanged(nameof(NumeroDaDotacao));
			}
		}

		/// <summary>
		/// Parts and services are stored apart, each with a matching PercentagemDeRebate and
		/// ValorDescontoContratual field; nothing in this class combines them.
		/// </summary>
		private decimal valorDasPecas;

		public decimal ValorDasPecas
		{
			get { return valorDasPecas; }
			set
			{
				if (valorDasPecas == value)
					return;

				valorDasPecas = value;
				OnPropertyChanged(nameof(ValorDasPecas));
			}
		}

		private decimal valorDosServicos;

		public decimal ValorDosServicos
		{
			get { return valorDosServicos; }
			set
			{
				if (valorDosServicos == value)
					return;

				valorDosServicos = value;
				OnPropertyChanged(nameof(ValorDosServicos));
			}
		}

		private decimal percentagemDeRebatePecas;

		public decimal PercentagemDeRebatePecas
		{
			get { return percentagemDeRebatePecas; }
			set
			{
				// The scale of the percentage is not fixed here and it is stored as given; because
				// 5 and 5.00 compare equal, the second of those assignments is dropped.
				if (percentagemDeRebatePecas == value)
					return;

				percentagemDeRebatePecas = value;
				OnPropertyChanged(nameof(PercentagemDeRebatePecas));
			}
		}

		private decimal percentagemDeRebateServicos;

		public decimal PercentagemDeRebateServicos
		{
			get { return percentagemDeRebateServicos; }
			set
			{
				if (percentagemDeRebateServicos == value)
					return;

				percentagemDeRebateServicos = value;
				OnPropertyChanged(nameof(PercentagemDeRebateServicos));
			}
		}

		/// <summary>
		/// A stored amount, not derived from the value and percentage fields.
		/// </summary>
		private decimal valorDescontoContratualPecas;

		public decimal ValorDescontoContratualPecas
		{
			get { return valorDescontoContratualPecas; }
			set
			{
				if (valorDescontoContratualPecas == value)
					return;

				valorDescontoContratualPecas = value;
				OnPropertyChanged(nameof(ValorDescontoContratualPecas));
			}
		}

		private decimal valorDescontoContratualServicos;

		public decimal ValorDescontoContratualServicos
		{
			get { return valorDescontoContratualServicos; }
			set
			{
				if (valorDescontoContratualServicos == value)
					return;

				valorDescontoContratualServicos = value;
				OnPropertyChanged(nameof(ValorDescontoContratualServicos));
			}
		}

		/// <summary>
		/// A supplier's budget within the service order.
		/// </summary>
		public class Orcamento : BusinessObjectBase
		{
			/// <summary>
			/// The budget carries its own NumeroDaOS; nothing here checks it against the enclosing
			/// order's NumeroDaOS.
			/// </summary>
			private int numeroDaOS;

			public int NumeroDaOS
			{
				get { return numeroDaOS; }
				set
				{
					if (numeroDaOS == value)
						return;

					numeroDaOS = value;
					OnPropertyChanged(nameof(NumeroDaOS));
				}
			}

			private int numeroDoOrcamento;

			public int NumeroDoOrcamento
			{
				get { return numeroDoOrcamento; }
				set
				{
					if (numeroDoOrcamento == value)
						return;

					numeroDoOrcamento = value;
					OnPropertyChanged(nameof(NumeroDoOrcamento));
				}
			}

			/// <summary>
			/// Non-nullable, so an amount that was never set is 0 and cannot be told apart from a
			/// zero budget.
			/// </summary>
			private decimal valorDasPecas;

			public decimal ValorDasPecas
			{
				get { return valorDasPecas; }
				set
				{
					if (valorDasPecas == value)
						return;

					valorDasPecas = value;
					OnPropertyChanged(nameof(ValorDasPecas));
				}
			}

			private decimal valorDosServicos;

			public decimal ValorDosServicos
			{
				get { return valorDosServicos; }
				set
				{
					// Same rule as the parts amount: an assignment equal in value raises no
					// notification, whatever its scale.
					if (valorDosServicos == value)
						return;

					valorDosServicos = value;
					OnPropertyChanged(nameof(ValorDosServicos));
				}
			}
		}
	}
}
