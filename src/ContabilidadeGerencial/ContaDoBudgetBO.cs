using DataTransfer.DTO;
using Domain.bo;
namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// Indexador de uma lançamento na contabilidade.
    /// </summary>
    public class ContaDoBudgetBO : BasicBO
    {
        /// <summary>
        /// Nome da conta de Budget.
        /// </summary>
        public string Nome
        {
            get { return nome; }
            set
            {
                // Change notification is raised only for a real change, so reapplying the same DTO
                // leaves the object without notifications.
                if (nome == value)
                    return;

                nome = value;
                OnPropertyChanged(NomesDePropriedades.Nome);
            }
        }

        /// <summary>
        /// Identificador da conta de Budget superior a essa conta.
        /// </summary>
        public int? IdContaMae
        {
            // A null IdContaMae means the account has no parent account.
            get { return idContaMae; }
            set
            {
                if (idContaMae == value)
                    return;

                idContaMae = value;
                OnPropertyChanged(NomesDePropriedades.IdContaMae);
            }
        }

        /// <summary>
        /// Grau da conta .
        /// </summary>
        public int Grau
        {
            get { return grau; }
            set
            {
                if (grau == value)
                    return;

                grau = value;
                OnPropertyChanged(NomesDePropriedades.Grau);
            }
        }

        /// <summary>
        /// Posição dessa conta dentro do Budget.
        /// </summary>
        public int Ordem
        {
            get { return ordem; }
            set
            {
                if (ordem == value)
                    return;

                ordem = value;
                OnPropertyChanged(NomesDePropriedades.Ordem);
            }
        }

        /// <summary>
        /// Natureza da conta de Budget (Débito ou Crédito).
        /// </summary>
        public string Natureza
        {
            get { return natureza; }
            set
            {
                if (natureza == value)
                    return;

                natureza = value;
                OnPropertyChanged(NomesDePropriedades.Natureza);
            }
        }

        /// <summary>
        /// Atualiza os dados do Budget.
        /// </summary>
        /// <param name="contaDTO">Informações da conta do Budget.</param>
        public void Atualiza(ContaDoBudgetDTO contaDTO)
        {
            // TimeStamp is copied together with the data, so after Atualiza the object carries the
            // DTO's stamp. Unlike the other fields, it is assigned directly rather than through a
            // change-checked setter in this class.
            TimeStamp = contaDTO.TimeStamp;
            // The remaining fields go through their setters, so only changed values raise
            // OnPropertyChanged.
            Nome = contaDTO.Nome;
            IdContaMae = contaDTO.IdContaMae;
            Grau = contaDTO.Grau;
            Ordem = contaDTO.Ordem;
            Natureza = contaDTO.Natureza;
        }

        private string nome;
        private int? idContaMae;
        private int grau;
        private int ordem;
        private string natureza;
    }
}
