using System;
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for the temporary authorisations to post in a closed period.
	/// </summary>
	public interface IAutorizacaoDeLancamentoForaDoPrazoRepository
	{
		/// <summary>
		/// The authorisations of the user that are in force today.
		/// </summary>
		List<AutorizacaoDeLancamentoForaDoPrazoBO> ListaAutorizacoesVigentes(int idUsuario);
	}
}
