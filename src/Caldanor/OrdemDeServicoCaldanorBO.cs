/*
 * Holds one service order and its supplier budgets as change-notifying properties, and checks the
 * order before import. Each setter returns early when the new value equals the stored one, and
 * raises OnPropertyChanged only after storing a changed value. Valida reads only the billing date,
 * the customer document and the budget list. It does not inspect the Orcamento entries, which
 * extend BusinessObjectBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.bo;

namespace Domain.Caldanor
{
	/// <summary>
	/// A service order read from the card operator's file, with the suppliers' budgets.
	/// </summary>
	public class OrdemDeServicoCaldanorBO : BasicBO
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

		private string situacaoDaOS;

		public string SituacaoDaOS
		{
			get { return situacaoDaOS; }
			set
			{
				if (situacaoDaOS == value)
					return;

				situacaoDaOS = value;
				OnPropertyChanged(nameof(SituacaoDaOS));
			}
		}

		private DateTime? dataDeFaturamento;

		/// <summary>
		/// Nullable so that a missing billing date stays distinct from any real date; Valida
		/// reports HasValue false as an error.
		/// </summary>
		public DateTime? DataDeFaturamento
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

		private string cnpjDoCliente;

		public string CnpjDoCliente
		{
			get { return cnpjDoCliente; }
			set
			{
				if (cnpjDoCliente == value)
					return;

				cnpjDoCliente = value;
				OnPropertyChanged(nameof(CnpjDoCliente));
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

		/// <summary>
		/// Starts as an empty list, but the setter accepts null, which Valida treats like an empty
		/// list.
		/// </summary>
		private List<Orcamento> orcamentos = new List<Orcamento>();

		public List<Orcamento> Orcamentos
		{
			get { return orcamentos; }
			set
			{
				// List equality here is reference equality: assigning a different list with the
				// same entries still raises the notification.
				if (Equals(orcamentos, value))
					return;

				orcamentos = value;
				OnPropertyChanged(nameof(Orcamentos));
			}
		}

		/// <summary>
		/// What is wrong with the order, one message each; empty when the order can be imported.
		/// </summary>
		public List<string> Valida()
		{
			var erros = new List<string>();

			// The checks run independently with no early return, so one call can report up to
			// three messages; an order with no date and an empty list gets two.
			if (!DataDeFaturamento.HasValue)
				erros.Add("Data de faturamento não informada!");

			// A whitespace-only document counts as missing; the format of the document is not
			// checked here.
			if (string.IsNullOrWhiteSpace(CnpjDoCliente))
				erros.Add("CNPJ do cliente não informado!");

			if (Orcamentos == null || !Orcamentos.Any())
				erros.Add("Nenhum orçamento informado!");

			return erros;
		}

		/// <summary>
		/// A supplier's budget within the service order.
		/// </summary>
		public class Orcamento : BusinessObjectBase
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

			private string cnpjDoFornecedor;

			public string CnpjDoFornecedor
			{
				get { return cnpjDoFornecedor; }
				set
				{
					if (cnpjDoFornecedor == value)
						return;

					cnpjDoFornecedor = value;
					OnPropertyChanged(nameof(CnpjDoFornecedor));
				}
			}

			private decimal? valorDasPecas;

			public decimal? ValorDasPecas
			{
				get { return valorDasPecas; }
				set
				{
					// Null and zero differ here: setting 0 over null raises a change, since the
					// lifted == gives false.
					if (valorDasPecas == value)
						return;

					valorDasPecas = value;
					OnPropertyChanged(nameof(ValorDasPecas));
				}
			}

			private decimal? valorDosServicos;

			public decimal? ValorDosServicos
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
		}
	}
}
