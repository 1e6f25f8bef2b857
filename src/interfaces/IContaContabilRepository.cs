using System;
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for the chart of accounts.
	/// </summary>
	public interface IContaContabilRepository
	{
		ContaContabilBO ConsultaConta(int idContaContabil);

		/// <summary>
		/// The account whose short code the named system parameter holds; null when the
		/// parameter is not set or the account does not exist.
		/// </summary>
		ContaContabilBO ConsultaContaParametrizada(string nomeDoParametro);
	}
}
