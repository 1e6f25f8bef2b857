/*
 * Pairs a user id with an account id. Each setter notifies the base class only when the value
 * actually changes. The notification keys come from the
 * ControleAgricola.PermissaoDeAcessoAContaCorrente type, not from a type in this namespace.
 */
using Domain.bo;
using Domain.ControleAgricola;

namespace Domain.ContabilidadeGerencial
{
    public class PermissaoDeAcessoAContaCorrenteBO : BasicBO
    {

        private int idContaCorrente;
        private int idUsuario;

        public int IdContaCorrente
        {
            get { return idContaCorrente; }
            set
            {
                // Returning early on an equal value keeps a repeated assignment, such as 5 then 5,
                // from raising a second notification.
                if (idContaCorrente == value) return;
                idContaCorrente = value;
                OnPropertyValueChange(ControleAgricola.PermissaoDeAcessoAContaCorrente.Properties.IdContaCorrente);
            }
        }

        public int IdUsuario
        {
            get { return idUsuario; }
            set
            {
                if (idUsuario == value) return;
                idUsuario = value;
                OnPropertyValueChange(ControleAgricola.PermissaoDeAcessoAContaCorrente.Properties.IdUsuario);
            }
        }
    }
}
