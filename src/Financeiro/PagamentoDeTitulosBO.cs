/*
 * Holds one payment line of a cash movement: the payable's id and separate amounts for principal,
 * fine, interest, other charges, discounts, exchange variation and the write-off of accrued
 * interest. Setters skip unchanged values before notifying. The nested ClassificacaoContabil,
 * built on BusinessObjectBase rather than BasicBO, carries an account id with an optional cost
 * centre and business unit.
 */
using System;
using Domain.bo;

namespace Domain.Financeiro
{
	/// <summary>
	/// The payment of a payable within a cash movement: the principal, the charges, discounts and
	/// exchange variation, and the accrued interest it writes off.
	/// </summary>
	public class PagamentoDeTitulosBO : BasicBO
	{
		/// <summary>
		/// Id of the payable being settled; zero until set.
		/// </summary>
		private int idContaAPagar;

		public int IdContaAPagar
		{
			get { return idContaAPagar; }
			set
			{
				if (idContaAPagar == value)
					return;

				idContaAPagar = value;
				OnPropertyChanged(nameof(IdContaAPagar));
			}
		}

		/// <summary>
		/// Principal settled by this payment, kept apart from the charges and discounts below.
		/// </summary>
		private decimal valorPrincipal;

		public decimal ValorPrincipal
		{
			get { return valorPrincipal; }
			set
			{
				if (valorPrincipal == value)
					return;

				valorPrincipal = value;
				OnPropertyChanged(nameof(ValorPrincipal));
			}
		}

		private decimal valorDaMulta;

		public decimal ValorDaMulta
		{
			get { return valorDaMulta; }
			set
			{
				if (valorDaMulta == value)
					return;

				valorDaMulta = value;
				OnPropertyChanged(nameof(ValorDaMulta));
			}
		}

		/// <summary>
		/// Interest charged on this payment, separate from ValorBaixaProvisaoJuros, which writes
		/// off interest already accrued.
		/// </summary>
		private decimal valorDosJuros;

		public decimal ValorDosJuros
		{
			get { return valorDosJuros; }
			set
			{
				if (valorDosJuros == value)
					return;

				valorDosJuros = value;
				OnPropertyChanged(nameof(ValorDosJuros));
			}
		}

		private decimal valorDeOutrosAcrescimos;

		public decimal ValorDeOutrosAcrescimos
		{
			get { return valorDeOutrosAcrescimos; }
			set
			{
				if (valorDeOutrosAcrescimos == value)
					return;

				valorDeOutrosAcrescimos = value;
				OnPropertyChanged(nameof(ValorDeOutrosAcrescimos));
			}
		}

		/// <summary>
		/// Discounts are held as their own amount; nothing here nets them into ValorPrincipal.
		/// </summary>
		private decimal valorDosDescontos;

		public decimal ValorDosDescontos
		{
			get { return valorDosDescontos; }
			set
			{
				if (valorDosDescontos == value)
					return;

				valorDosDescontos = value;
				OnPropertyChanged(nameof(ValorDosDescontos));
			}
		}

		private decimal valorDaVariacaoCambial;

		public decimal ValorDaVariacaoCambial
		{
			get { return valorDaVariacaoCambial; }
			set
			{
				if (valorDaVariacaoCambial == value)
					return;

				valorDaVariacaoCambial = value;
				OnPropertyChanged(nameof(ValorDaVariacaoCambial));
			}
		}

		private decimal valorBaixaProvisaoJuros;

		public decimal ValorBaixaProvisaoJuros
		{
			get { return valorBaixaProvisaoJuros; }
			set
			{
				if (valorBaixaProvisaoJuros == value)
					return;

				valorBaixaProvisaoJuros = value;
				OnPropertyChanged(nameof(ValorBaixaProvisaoJuros));
			}
		}

		/// <summary>
		/// Where a charge, discount or exchange variation of a payment is booked.
		/// </summary>
		public class ClassificacaoContabil : BusinessObjectBase
		{
			/// <summary>
			/// An int, so an account id is always present; zero when it was never set.
			/// </summary>
			private int idConta;

			public int IdConta
			{
				get { return idConta; }
				set
				{
					if (idConta == value)
						return;

					idConta = value;
					OnPropertyChanged(nameof(IdConta));
				}
			}

			/// <summary>
			/// Null means no cost centre; the nullable comparison in the setter treats null against
			/// null as unchanged.
			/// </summary>
			private int? idCentroDeCusto;

			public int? IdCentroDeCusto
			{
				get { return idCentroDeCusto; }
				set
				{
					if (idCentroDeCusto == value)
						return;

					idCentroDeCusto = value;
					OnPropertyChanged(nameof(IdCentroDeCusto));
				}
			}

			/// <summary>
			/// Null means no business unit, with the same comparison rule as IdCentroDeCusto.
			/// </summary>
			private int? idUnidadeDeNegocio;

			public int? IdUnidadeDeNegocio
			{
				get { return idUnidadeDeNegocio; }
				set
				{
					if (idUnidadeDeNegocio == value)
						return;

					idUnidadeDeNegocio = value;
					OnPropertyChanged(nameof(IdUnidadeDeNegocio));
				}
			}
		}
	}
}
