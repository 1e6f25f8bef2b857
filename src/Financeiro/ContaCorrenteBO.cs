using System;
using Domain.bo;

namespace Domain.Financeiro
{
	/// <summary>
	/// A bank account and the ledger account that mirrors it.
	/// </summary>
	public class ContaCorrenteBO : BasicBO
	{
		private int? idContaContabil;

		public int? IdContaContabil
		{
			get { return idContaContabil; }
			set
			{
				if (idContaContabil == value)
					return;

				idContaContabil = value;
				OnPropertyChanged(nameof(IdContaContabil));
			}
		}
	}
}
