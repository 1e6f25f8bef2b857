/*
 * Holds a default invoice setup: its name, status, revenue and commercial-discount account ids, an
 * optional freight revenue account and business unit, and a list of discount rules. Every setter
 * stores the value and raises a change notification only when the value differs from the current
 * one. Discounts added through AdicionaDescontos subscribe to the parent's PropertyChanged. Later
 * Id and Repositorio changes on the parent are then copied into each of those discounts.
 */
using Domain.bo;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Domain.Vendas
{
    public class FaturaPadraoBO : BasicBO
    {
        private string nome;
        public string Nome
        {
            get => nome; set
            {
                // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" notifies, while
                // assigning the same text does not.
                if (string.Equals(nome, value, StringComparison.Ordinal))
                    return;
                nome = value;
                NotifyPropertyChanged(EnumFaturaPadrao.Nome);
            }
        }

        private string situacao;
        public string Situacao
        {
            get => situacao; set
            {
                if (string.Equals(situacao, value, StringComparison.Ordinal)) return;
                situacao = value;
                NotifyPropertyChanged(EnumFaturaPadrao.Situacao);
            }
        }

        private int idContaReceita;
        public int IdContaReceita
        {
            get => idContaReceita; set
            {
                if (idContaReceita == value)
                    return;
                idContaReceita = value;
                NotifyPropertyChanged(EnumFaturaPadrao.IdContaReceita);
            }
        }

        private int idContaDescontoComercial;
        public int IdContaDescontoComercial
        {
            get => idContaDescontoComercial; set
            {
                if (idContaDescontoComercial == value)
                    return;
                idContaDescontoComercial = value;
                NotifyPropertyChanged(EnumFaturaPadrao.IdContaDescontoComercial);
            }
        }

        private int? idContaReceitaFrete;
        public int? IdContaReceitaFrete
        {
            get => idContaReceitaFrete; set
            {
                // Nullable.Equals treats two nulls as equal, so setting null over null raises
                // nothing, while going from null to 5 does.
                if (Nullable.Equals(idContaReceitaFrete, value))
                    return;
                idContaReceitaFrete = value;
                NotifyPropertyChanged(EnumFaturaPadrao.IdContaReceitaFrete);
            }
        }

        private int? idUnidadeDeNegocioFrete;
        public int? IdUnidadeDeNegocioFrete
        {
            get => idUnidadeDeNegocioFrete; set
            {
                if (Nullable.Equals(idUnidadeDeNegocioFrete, value))
                    return;
                idUnidadeDeNegocioFrete = value;
                NotifyPropertyChanged(EnumFaturaPadrao.IdUnidadeDeNegocioFrete);
            }
        }

        private readonly List<Desconto> descontos = new();
        /// <summary>
        /// Only a getter is exposed, so the list instance is fixed; entries added straight to it
        /// are not subscribed to the parent and will not follow its Id or Repositorio.
        /// </summary>
        public List<Desconto> Descontos => descontos;

        public void AdicionaDescontos(IEnumerable<Desconto> novosDescontos)
        {
            foreach (Desconto desconto in novosDescontos)
            {
                // Subscribing before adding links the discount to this instance; adding the same
                // discount twice subscribes its handler twice.
                PropertyChanged += desconto.faturaPadraoPropertyChanged;
                descontos.Add(desconto);
            }
        }

        /// <summary>
        /// Discount rule tied to a default invoice by IdFaturaPadrao, with a ledger account and a
        /// percentage; its setters follow the same change-only notification rule as the parent.
        /// </summary>
        public class Desconto : BasicBO
        {
            private string nome;
            public string Nome
            {
                get => nome; set
                {
                    if (string.Equals(nome, value, StringComparison.Ordinal)) return;
                    nome = value;
                    NotifyPropertyChanged(EnumFaturaPadrao.Nome);
                }
            }

            private int idFaturaPadrao;
            public int IdFaturaPadrao
            {
                get => idFaturaPadrao; set
                {
                    if (idFaturaPadrao == value)
                        return;
                    idFaturaPadrao = value;
                    NotifyPropertyChanged(EnumFaturaPadrao.IdFaturaPadrao);
                }
            }

            private int idContaContabil;
            public int IdContaContabil
            {
                get => idContaContabil; set
                {
                    if (idContaContabil == value)
                        return;
                    idContaContabil = value;
                    NotifyPropertyChanged(EnumFaturaPadrao.IdContaContabil);
                }
            }

            private decimal percentagem;
            public decimal Percentagem
            {
                get => percentagem; set
                {
                    // decimal.Equals compares by value, so 1.0 and 1.00 count as equal and raise
                    // no notification.
                    if (decimal.Equals(percentagem, value))
                        return;
                    percentagem = value;
                    NotifyPropertyChanged(EnumFaturaPadrao.Percentagem);
                }
            }

            /// <summary>
            /// Handler wired by AdicionaDescontos. When the parent reports Id, it copies the
            /// parent's Id into IdFaturaPadrao, whose setter notifies in turn. Repositorio is
            /// copied the same way, and any other property name is ignored.
            /// </summary>
            public void faturaPadraoPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdFaturaPadrao = (sender as BasicBO).Id;
                        break;
                    case "Repositorio":
                        Repositorio = (sender as BasicBO).Repositorio;
                        break;
                }
            }
        }
    }
}
