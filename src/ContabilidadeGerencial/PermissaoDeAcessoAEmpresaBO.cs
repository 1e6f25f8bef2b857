/*
 * Pairs a user id with a company id. Both setters notify the base class only on a real change,
 * using keys from ControleAgricola.PermissaoDeAcessoAEmpresa.
 */
using Domain.bo;
using Domain.ControleAgricola;

namespace Domain.ContabilidadeGerencial
{
	public class PermissaoDeAcessoAEmpresaBO : BasicBO
	{

        private int idEmpresa;
        private int idUsuario;

        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                // The early return means reassigning the current id raises nothing. Going from 0
                // to 7 notifies once.
                if (idEmpresa == value) return;
                idEmpresa = value;
                OnPropertyValueChange(ControleAgricola.PermissaoDeAcessoAEmpresa.Properties.IdEmpresa);
            }
        }

        public int IdUsuario
        {
            get { return idUsuario; }
            set
            {
                if (idUsuario == value) return;
                idUsuario = value;
                OnPropertyValueChange(ControleAgricola.PermissaoDeAcessoAEmpresa.Properties.IdUsuario);
            }
        }
    }
}
