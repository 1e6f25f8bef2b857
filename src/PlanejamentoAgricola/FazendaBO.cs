/*
 * Holds a farm record with five properties, each kept in a private field. Every setter returns
 * early when the new value equals the stored one. Otherwise it stores the value and calls
 * Atualizou, inherited from BasicBO, with the matching CampoFazenda member, so only real changes
 * are reported.
 */
using Domain.bo;
using System;

namespace Domain.PlanejamentoAgricola
{
    public class FazendaBO : BasicBO
    {
        /// <summary>
        /// Backing fields for the properties below; writing them directly skips the Atualizou call
        /// that the setters make.
        /// </summary>
        private int poIdEmpresa;
        private string poNome;
        private int poIdUnidadeDeNegocio;
        private int poAtiva;
        private string poInscricaoEstadual;
        /// <summary>
        /// This property stores into poIdEmpresa and reports CampoFazenda.IdEmpresa.
        /// </summary>
        public int IdEmpresa
        {
            get
            {
                return this.poIdEmpresa;
            }

            set
            {
                if (this.poIdEmpresa == value)
                {
                    return;
                }

                this.poIdEmpresa = value;

                Atualizou(CampoFazenda.IdEmpresa);
            }
        }
        public string Nome
        {
            get
            {
                return this.poNome;
            }

            set
            {
                // string.Equals compares ordinally and treats two nulls as equal, so assigning
                // null over null, or the same text again, reports nothing.
                if (string.Equals(this.poNome, value))
                {
                                  return;
                              }
                    
                this.poNome = value;

                Atualizou(CampoFazenda.Nome);
            }
        }
        public int IdUnidadeDeNegocio
        {
            get
            {
                return this.poIdUnidadeDeNegocio;
            }

            set
            {
                if (this.poIdUnidadeDeNegocio == value)
                {
                    return;
                }

                this.poIdUnidadeDeNegocio = value;

                Atualizou(CampoFazenda.IdUnidadeDeNegocio);
            }
        }
        /// <summary>
        /// Ativa is an int rather than a bool, so any integer can be stored, and each distinct
        /// value counts as a change.
        /// </summary>
        public int Ativa
        {
            get
            {
                return this.poAtiva;
            }

            set
            {
                if (this.poAtiva == value)
                {
                    return;
                }

                this.poAtiva = value;

                Atualizou(CampoFazenda.Ativa);
            }
        }
        public string InscricaoEstadual
        {
            get
            {
                return this.poInscricaoEstadual;
            }

            set
            {
                // The string == operator compares by value, so this behaves the same as the
                // string.Equals check in Nome.
                if (this.poInscricaoEstadual == value)
                {
                    return;
                }

                this.poInscricaoEstadual = value;

                Atualizou(CampoFazenda.InscricaoEstadual);
            }
        }
    }
}
