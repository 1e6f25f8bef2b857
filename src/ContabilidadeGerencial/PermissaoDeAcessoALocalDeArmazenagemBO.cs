/*
 * Pairs a user id with a storage location id. Each setter compares the old and new value and calls
 * OnPropertyValueChange only on a difference. The keys come from
 * ControleAgricola.PermissaoDeAcessoALocalDeArmazenagem.
 */
using Domain.bo;
using Domain.ControleAgricola;

namespace Domain.ContabilidadeGerencial
{
	public class PermissaoDeAcessoALocalDeArmazenagemBO : BasicBO
	{

        private int idLocalDeArmazenagem;
        private int idUsuario;

        public int IdLocalDeArmazenagem
        {
            get { return idLocalDeArmazenagem; }
            set
            {
                // An equal value returns before the field or the notification is touched, so
                // identical reassignments stay silent.
                if (idLocalDeArmazenagem == value) return;
                idLocalDeArmazenagem = value;
                OnPropertyValueChange(ControleAgricola.PermissaoDeAcessoALocalDeArmazenagem.Properties.IdLocalDeArmazenagem);
            }
        }

        public int IdUsuario
        {
            get { return idUsuario; }
            set
            {
                if (idUsuario == value) return;
                idUsuario = value;
                OnPropertyValueChange(ControleAgricola.PermissaoDeAcessoALocalDeArmazenagem.Properties.IdUsuario);
            }
        }

	}
}
