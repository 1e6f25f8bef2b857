/*
 * Holds a receipt of a receivable: the date it was received and the amounts split into principal,
 * discounts, fine, interest, other charges and exchange variation. Each setter ignores an
 * unchanged value and otherwise stores it and raises OnPropertyChanged for that property alone; no
 * amount is derived from another.
 */
using System;
using Domain.bo;

namespace Domain.Financeiro
{
	/// <summary>
	/// A receipt of a receivable title, split into the components it settles.
	/// </summary>
	public class RecebimentoDeTituloBO : BasicBO
	{
		/// <summary>
		/// Day the money was received; DateTime keeps any time part the caller set.
		/// </summary>
		private DateTime dataRecebimento;

		public DateTime DataRecebimento
		{
			get { return dataRecebimento; }
			set
			{
				if (dataRecebimento == value)
					return;

				dataRecebimento = value;
				OnPropertyChanged(nameof(DataRecebimento));
			}
		}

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

		/// <summary>
		/// Kept as a separate component; nothing here subtracts it from ValorPrincipal.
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
		/// Stored as given; no sign is enforced, so the caller decides how a gain or a loss is
		/// expressed.
		/// </summary>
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
	}
}
