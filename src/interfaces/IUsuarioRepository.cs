/*
 * User store: list all or by ids, fetch by id, by name and password, or the session's user, save,
 * and delete by id.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
	public interface IUsuarioRepository
	{
		List<UsuarioBO>	ListaUsuarios		();
		List<UsuarioBO>	ListaUsuarios		( IEnumerable<int> idsUsuarios );
		UsuarioBO		Consulta			( int idUsuario            );
		UsuarioBO		ConsultaUsuario		( string nome , string senha        );
		void			SalvaUsuario		( UsuarioBO usuario        );
		void			ExcluiUsuario		( int idUsuario            );
		UsuarioBO		ConsultaUsuarioDaSessao();
	}
}
