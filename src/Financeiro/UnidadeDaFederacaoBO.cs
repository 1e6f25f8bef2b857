/*
 * Holds two string properties, Sigla and Nome, each raising the inherited change notification only
 * when a new value differs from the stored one.
 */
using System;
using Domain.bo;
using Domain.extension;
using Infra;
using Domain.Financeiro;

namespace Domain.Financeiro
{
	public class UnidadeDaFederacaoBO : BasicBO
	{
		#region Sigla

		private String mSigla;
		public String Sigla
		{
			get { return mSigla; }
			set
			{
				// The ordinal comparison is case-sensitive, and null equals null, so setting the
				// same value again raises no notification.
				if (String.Equals(mSigla, value, StringComparison.Ordinal))
					return;

				mSigla = value;
				NotifyPropertyChanged(UnidadeDaFederacaoFields.Sigla);
			}
		}
		#endregion

		#region Nome

		private String mNome;
		public String Nome
		{
			get { return mNome; }
			set
			{
				if (String.Equals(mNome, value, StringComparison.Ordinal))
					return;

				mNome = value;
				NotifyPropertyChanged(UnidadeDaFederacaoFields.Nome);
			}
		}
		#endregion
	}
}
