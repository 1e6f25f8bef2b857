/*
 * Holds a record's fields: name, flags, unit, account ids, a conversion factor and a specific
 * weight. Each setter notifies the base class only when its value changes. The ContaCmv account is
 * loaded lazily from the repository and cached until IdContaCmv changes. Atualiza copies a
 * CulturaDTO through the setters, so only the fields that differ raise notifications.
 */
namespace Domain.ControleAgricola
{
    using System;
    using Domain.bo;
    using Domain.ContabilidadeGerencial;

	public class CulturaBO : BasicBO
	{
        private int? idContaCmv;
        /// <summary>
        /// Cache for the account that idContaCmv points to. It stays null until ContaCmv is first
        /// read, and it is reset whenever IdContaCmv changes.
        /// </summary>
        private ContaContabilBO contaCmv;
        private string nome;
        private int comercial;
        private int cobertura;
        private bool ativo;
        private int idUnidadeDeMedida;
        private int? idContaCulturasEmFormacao;
        private int? idContaDeReceita;
        private decimal fatorDeConversaoBushelSaca;
        private int pesoEspecifico;

		public string Nome
		{
			get { return this.nome; }
			set
			{
                if (string.Equals(this.nome, value, StringComparison.Ordinal)) return;
			    this.nome = value;
				OnPropertyValueChange(Cultura.Properties.Nome);
			}
		}

        public int Comercial
        {
            get { return comercial; }
            set
            {
                if (comercial == value) return;
                comercial = value;
                OnPropertyValueChange(Cultura.Properties.Comercial);
            }
        }

        public int Cobertura
        {
            get { return cobertura; }
            set
            {
                if (cobertura == value) return;
                cobertura = value;
                OnPropertyValueChange(Cultura.Properties.Cobertura);
            }
        }

        public bool Ativo
        {
            get { return ativo; }
            set
            {
                if (ativo == value) return;
                ativo = value;
                OnPropertyValueChange(Cultura.Properties.Ativo);
            }
        }

        public int IdUnidadeDeMedida
        {
            get { return idUnidadeDeMedida; }
            set
            {
                if (idUnidadeDeMedida == value) return;
                idUnidadeDeMedida = value;
                OnPropertyValueChange(Cultura.Properties.IdUnidadeDeMedida);
            }
        }

        public int? IdContaCulturasEmFormacao
        {
            get { return idContaCulturasEmFormacao; }
            set
            {
                // Nullable.Equals treats null and null as equal, but null and 0 as different.
                // Clearing an id to null therefore notifies.
                if (Nullable.Equals(idContaCulturasEmFormacao, value)) return;
                idContaCulturasEmFormacao = value;
                OnPropertyValueChange(Cultura.Properties.IdContaCulturasEmFormacao);
            }
        }

        public int? IdContaCmv
        {
            get { return idContaCmv; }
            set
            {
                if (Nullable.Equals(idContaCmv, value)) return;
                idContaCmv = value;
                // Drops the cached account so the next ContaCmv read loads the one for the new id.
                // Without this, the old account would be returned. Both the ContaCmv and
                // IdContaCmv keys are notified, because both values are now different.
                contaCmv = null;
                OnPropertyValueChange(Cultura.Properties.ContaCmv);
                OnPropertyValueChange(Cultura.Properties.IdContaCmv);
            }
        }

        public int? IdContaDeReceita
        {
            get { return idContaDeReceita; }
            set
            {
                if (Nullable.Equals(idContaDeReceita, value)) return;
                idContaDeReceita = value;
                OnPropertyValueChange(Cultura.Properties.IdContaDeReceita);
            }
        }

        public decimal FatorDeConversaoBushelSaca
        {
            get { return fatorDeConversaoBushelSaca; }
            set
            {
                // Decimal equality is numeric, so changing 1.0 to 1.00 counts as no change and
                // raises no notification.
                if (decimal.Equals(fatorDeConversaoBushelSaca, value)) return;
                fatorDeConversaoBushelSaca = value;
                OnPropertyValueChange(Cultura.Properties.FatorDeConversaoBushelSaca);
            }
        }

        public int PesoEspecifico
        {
            get { return pesoEspecifico; }
            set
            {
                if (pesoEspecifico == value) return;
                pesoEspecifico = value;
                OnPropertyValueChange(Cultura.Properties.PesoEspecifico);
            }
        }

        public ContaContabilBO ContaCmv
        {
            get
            {
                // Returns the cached account when one is present, with no repository call.
                if (contaCmv != null) return contaCmv;

                // With no id set there is no account to look up, so the result is null rather than
                // an error.
                if (!idContaCmv.HasValue) return null;

                contaCmv = repositorio.ContasContabeis.ConsultaConta(idContaCmv.Value);
                if (contaCmv != null)
                {
                    // The loaded account gets the same repositorio as this object before it is
                    // cached and returned.
                    contaCmv.Repositorio = this.repositorio;
                    return contaCmv;
                }

                // An id that is set but not found in the repository is an error. Because contaCmv
                // stays null, each later read repeats the lookup and throws again.
                throw
                    new Exception(String.Format("Conta contábil {0} não encontrada!", idContaCmv.Value));
            }
        }

        /// <summary>
        /// Every assignment goes through a setter, so unchanged fields stay silent. A different
        /// IdContaCmv also clears the cached ContaCmv.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.CulturaDTO culturaDTO)
        {
            Ativo = culturaDTO.Ativo;
            Cobertura = culturaDTO.Cobertura;
            Comercial = culturaDTO.Comercial;
            FatorDeConversaoBushelSaca = culturaDTO.FatorDeConversaoBushelSaca;
            IdContaCmv = culturaDTO.IdContaCmv;
            IdContaCulturasEmFormacao = culturaDTO.IdContaCulturasEmFormacao;
            IdContaDeReceita = culturaDTO.IdContaDeReceita;
            IdUnidadeDeMedida = culturaDTO.IdUnidadeDeMedida;
            Nome = culturaDTO.Nome;
            PesoEspecifico = culturaDTO.PesoEspecifico;
        }
    }
}
