/*
 * Two flags of an account, each of whose setters raises a change notification through
 * OnPropertyChanged only when it receives a different value.
 */
using System;
using Domain.bo;

namespace Domain.ContabilidadeGerencial
{
	/// <summary>
	/// An account of the chart of accounts and what its lines require.
	/// </summary>
	public class ContaContabilBO : BasicBO
	{
		private bool exigeCentroDeCustos;

		public bool ExigeCentroDeCustos
		{
			get { return exigeCentroDeCustos; }
			set
			{
				// Returning early on an equal value keeps a repeated assignment from raising a
				// notification.
				if (exigeCentroDeCustos == value)
					return;

				exigeCentroDeCustos = value;
				OnPropertyChanged(nameof(ExigeCentroDeCustos));
			}
		}

		private bool exigeUnidadeDeNegocios;

		public bool ExigeUnidadeDeNegocios
		{
			get { return exigeUnidadeDeNegocios; }
			set
			{
				if (exigeUnidadeDeNegocios == value)
					return;

				exigeUnidadeDeNegocios = value;
				OnPropertyChanged(nameof(ExigeUnidadeDeNegocios));
			}
		}
	}
}
