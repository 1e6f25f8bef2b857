/*
 * Holds a record's name, nature text and five yes/no flags. Each setter raises the base class's
 * OnPropertyValueChange with the matching Cfop.Properties key, but only when the new value differs
 * from the stored one, so assigning the same value twice notifies once. Strings compare ordinally,
 * so case differences count as changes.
 */
using System;

namespace Domain.ContabilidadeGerencial
{
    public class CfopBO : Domain.bo.BasicBO
    {
        String nome;
        bool foraDoEstado;
        bool utilizavelEmNFSe;
        bool creditoIcms;
        bool creditoIcmsST;
        bool creditoIpi;
        string natureza;

        public string Nome
        {
            get { return nome; }
            set
            {
                // The static ordinal String.Equals accepts nulls on either side. null to null is
                // no change, while null to "" or "abc" to "ABC" is a change and notifies.
                if (String.Equals(nome, value, StringComparison.Ordinal)) return;
                nome = value;
                OnPropertyValueChange(Cfop.Properties.Nome);
            }
        }

        public bool ForaDoEstado
        {
            get { return foraDoEstado; }
            set
            {
                if (foraDoEstado == value) return;
                foraDoEstado = value;
                OnPropertyValueChange(Cfop.Properties.ForaDoEstado);
            }
        }

        public bool UtilizavelEmNFSe
        {
            get { return utilizavelEmNFSe; }
            set
            {
                if (utilizavelEmNFSe == value) return;
                utilizavelEmNFSe = value;
                OnPropertyValueChange(Cfop.Properties.UtilizavelEmNFSe);
            }
        }

        public bool CreditoIcms
        {
            get { return creditoIcms; }
            set
            {
                if (creditoIcms == value) return;
                creditoIcms = value;
                OnPropertyValueChange(Cfop.Properties.CreditoIcms);
            }
        }

        public bool CreditoIcmsST
        {
            get { return creditoIcmsST; }
            set
            {
                if (creditoIcmsST == value) return;
                creditoIcmsST = value;
                OnPropertyValueChange(Cfop.Properties.CreditoIcmsST);
            }
        }

        public bool CreditoIpi
        {
            get { return creditoIpi; }
            set
            {
                if (creditoIpi == value) return;
                creditoIpi = value;
                OnPropertyValueChange(Cfop.Properties.CreditoIpi);
            }
        }

        public string Natureza
        {
            get { return natureza; }
            set
            {
                // Same ordinal rule as Nome: a change that differs only in letter case still
                // raises the Natureza notification.
                if (String.Equals(natureza, value, StringComparison.Ordinal)) return;
                natureza = value;
                OnPropertyValueChange(Cfop.Properties.Natureza);
            }
        }
    }
}
