/*
 * Keeps a service contract's supplier both as an Id and as a loaded supplier record. The two are
 * set apart, and setting one does not change the other.
 */
using System;
using DataTransfer.DTO;
using Domain.bo;

namespace Domain.ControleAgricola
{
	/// <summary>
	/// A contract with a supplier of farm services.
	/// </summary>
	public class ContratoDeServicoAgricolaBO : BasicBO
	{
		private int idFornecedor;

		public int IdFornecedor
		{
			get { return idFornecedor; }
			set
			{
				if (idFornecedor == value)
					return;

				idFornecedor = value;
				OnPropertyChanged(nameof(IdFornecedor));
			}
		}

		private ClienteFornecedorDTO fornecedor;

		public ClienteFornecedorDTO Fornecedor
		{
			get { return fornecedor; }
			set
			{
				// ClienteFornecedorDTO does not override Equals, so this is a reference check:
				// assigning a new instance with equal values still raises the notification.
				if (Equals(fornecedor, value))
					return;

				fornecedor = value;
				OnPropertyChanged(nameof(Fornecedor));
			}
		}
	}
}
