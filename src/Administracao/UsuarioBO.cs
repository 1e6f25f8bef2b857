using System;
using Domain.bo;

namespace Domain.Administracao
{
	/// <summary>
	/// A user of the system; its profile decides which features it may use.
	/// </summary>
	public class UsuarioBO : BasicBO
	{
		private int idPerfil;

		public int IdPerfil
		{
			get { return idPerfil; }
			set
			{
				if (idPerfil == value)
					return;

				idPerfil = value;
				OnPropertyChanged(nameof(IdPerfil));
			}
		}
	}
}
