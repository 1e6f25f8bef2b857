using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A user of the system; its profile decides which features it may use.
	/// </summary>
	public class UsuarioDTO
	{
		public int Id { get; set; }

		public int IdPerfil { get; set; }
	}
}
