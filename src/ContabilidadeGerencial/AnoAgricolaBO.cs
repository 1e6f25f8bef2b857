using System;
using Domain.bo;

namespace Domain.ContabilidadeGerencial
{
	/// <summary>
	/// A crop year as the accounting sees it: postings in an inactive year need a special permission.
	/// </summary>
	public class AnoAgricolaBO : BasicBO
	{
		private bool ativo;

		public bool Ativo
		{
			get { return ativo; }
			set
			{
				if (ativo == value)
					return;

				ativo = value;
				OnPropertyChanged(nameof(Ativo));
			}
		}

		private string anoFormatado;

		/// <summary>
		/// The year as shown to the user, e.g. "2023/2024".
		/// </summary>
		public string AnoFormatado
		{
			get { return anoFormatado; }
			set
			{
				if (anoFormatado == value)
					return;

				anoFormatado = value;
				OnPropertyChanged(nameof(AnoFormatado));
			}
		}
	}
}
