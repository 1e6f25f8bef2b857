using System;
using Domain.bo;

namespace Domain.Administracao
{
	/// <summary>
	/// A temporary authorisation for a user to post in a closed period: it covers the reference dates from
	/// DataDeReferenciaInicial to DataDeReferenciaFinal, both included.
	/// </summary>
	public class AutorizacaoDeLancamentoForaDoPrazoBO : BasicBO
	{
		private DateTime dataDeReferenciaInicial;

		public DateTime DataDeReferenciaInicial
		{
			get { return dataDeReferenciaInicial; }
			set
			{
				if (dataDeReferenciaInicial == value)
					return;

				dataDeReferenciaInicial = value;
				OnPropertyChanged(nameof(DataDeReferenciaInicial));
			}
		}

		private DateTime dataDeReferenciaFinal;

		public DateTime DataDeReferenciaFinal
		{
			get { return dataDeReferenciaFinal; }
			set
			{
				if (dataDeReferenciaFinal == value)
					return;

				dataDeReferenciaFinal = value;
				OnPropertyChanged(nameof(DataDeReferenciaFinal));
			}
		}
	}
}
