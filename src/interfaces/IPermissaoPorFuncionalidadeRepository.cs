using System;
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for the features each user profile is allowed.
	/// </summary>
	public interface IPermissaoPorFuncionalidadeRepository
	{
		/// <summary>
		/// The profile's permission for the feature; null when the profile lacks it.
		/// </summary>
		PermissaoPorFuncionalidadeBO ConsultaPermissao(int idPerfil, int idFuncionalidade);
	}
}
