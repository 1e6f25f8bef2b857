/*
 * Carries a purchase invoice's header and supplier as change-notifying properties. A nested
 * Retencao type pairs a tax name with a withheld amount. Setters store and notify only when the
 * value actually changes.
 */
using System;
using Domain.bo;
using Domain.Financeiro;

namespace Domain.Compras
{
	/// <summary>
	/// A purchase invoice, with what the payables of its withheld taxes need.
	/// </summary>
	public class NotaFiscalDeCompraBO : BasicBO
	{
		private int numeroNotaFiscal;

		public int NumeroNotaFiscal
		{
			get { return numeroNotaFiscal; }
			set
			{
				if (numeroNotaFiscal == value)
					return;

				numeroNotaFiscal = value;
				OnPropertyChanged(nameof(NumeroNotaFiscal));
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

		/// <summary>
		/// Nullable, unlike DataDeEmissao, so an invoice may have no due date.
		/// </summary>
		private DateTime? dataDeVencimento;

		public DateTime? DataDeVencimento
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
		/// IdEmpresa and IdUnidadeDeNegocio are nullable; to the setter, null and 0 are different
		/// values.
		/// </summary>
		private int? idEmpresa;

		public int? IdEmpresa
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

		private ClienteFornecedorBO fornecedor;

		/// <summary>
		/// The supplier, filled by the caller.
		/// </summary>
		public ClienteFornecedorBO Fornecedor
		{
			get { return fornecedor; }
			set
			{
				// Compared by reference: assigning another ClienteFornecedorBO instance raises the
				// notification even if its data match, while reassigning the same instance does
				// not.
				if (ReferenceEquals(fornecedor, value))
					return;

				fornecedor = value;
				OnPropertyChanged(nameof(Fornecedor));
			}
		}

		/// <summary>
		/// A tax withheld on the invoice.
		/// </summary>
		public class Retencao : BusinessObjectBase
		{
			private string nomeDoImposto;

			public string NomeDoImposto
			{
				get { return nomeDoImposto; }
				set
				{
					if (nomeDoImposto == value)
						return;

					nomeDoImposto = value;
					OnPropertyChanged(nameof(NomeDoImposto));
				}
			}

			private decimal valor;

			public decimal Valor
			{
				get { return valor; }
				set
				{
					// Decimal equality ignores scale, so setting 10.00 over 10.0 keeps 10.0 and
					// raises nothing.
					if (valor == value)
						return;

					valor = value;
					OnPropertyChanged(nameof(Valor));
				}
			}
		}
	}
}
