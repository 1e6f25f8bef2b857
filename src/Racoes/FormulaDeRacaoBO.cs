/*
 * Holds one record of eight values: two integer ids, a version number, an optional activation date
 * and an optional inactivation date, a required date and two decimal percentages. Every setter
 * follows the same rule: it returns early when the new value equals the stored one, and otherwise
 * stores it and calls RegisterChange with that property's own key. Repeated assignments of an
 * unchanged value register nothing. The setters do no range checks and no checks between fields,
 * such as how the two dates relate or what the two percentages add up to.
 */
using System;
using Domain.bo;

namespace Domain.Racoes
{
    public class FormulaDeRacaoBO : BasicBO
    {
        private Int32 _idProduto;
        private Int32 _versao;
        private DateTime? _dataDaAtivacao;
        private DateTime? _dataDaInativacao;
        private int _idUsuario;
        private DateTime _dataDaImplantacao;
        private decimal _percentagemMilhoSeco;
        private decimal _percentagemMilhoUmido;

        #region Propriedades

        public Int32 IdProduto
        {
            get
            {
                return _idProduto;
            }
            set
            {
                if (_idProduto == value)
                {
                    return;
                }

                _idProduto = value;

                RegisterChange(NomesDePropriedades.IdProduto);
            }
        }

        public Int32 Versao
        {
            get
            {
                return _versao;
            }
            set
            {
                if (_versao == value)
                {
                    return;
                }

                _versao = value;
                RegisterChange(NomesDePropriedades.Versao);

            }
        }

        public DateTime? DataDaAtivacao
        {
            get
            {
                return _dataDaAtivacao;
            }
            set
            {
                // Nullable equality treats null == null as true, so clearing a date that is
                // already empty registers nothing, while null against any date counts as a change.
                if (_dataDaAtivacao == value)
                {
                    return;
                }

                _dataDaAtivacao = value;
                RegisterChange(NomesDePropriedades.DataDaAtivacao);
            }
        }

        public DateTime? DataDaInativacao
        {
            get
            {
                return _dataDaInativacao;
            }
            set
            {
                if (_dataDaInativacao == value)
                {
                    return;
                }

                _dataDaInativacao = value;
                RegisterChange(NomesDePropriedades.DataDaInativacao);
            }
        }

        public Int32 IdUsuario
        {
            get
            {
                return _idUsuario;
            }
            set
            {
                if (_idUsuario == value)
                {
                    return;
                }

                _idUsuario = value;
                RegisterChange(NomesDePropriedades.IdUsuario);

            }
        }

        public DateTime DataDaImplantacao
        {
            get
            {
                return _dataDaImplantacao;
            }
            set
            {
                // DateTime equality compares only ticks, so a value that differs only in
                // DateTimeKind is taken as unchanged and is not registered.
                if (_dataDaImplantacao == value)
                {
                    return;
                }

                _dataDaImplantacao = value;
                RegisterChange(NomesDePropriedades.DataDaImplantacao);

            }
        }

        public decimal PercentagemMilhoSeco
        {
            get
            {
                return _percentagemMilhoSeco;
            }
            set
            {
                // Decimal.Equals compares numeric value, not scale, so assigning 1.00m over 1.0m
                // is treated as unchanged and nothing is registered.
                if (Decimal.Equals(_percentagemMilhoSeco, value))
                {
                    return;
                }

                _percentagemMilhoSeco = value;
                RegisterChange(NomesDePropriedades.PercentagemMilhoSeco);
            }
        }

        public decimal PercentagemMilhoUmido
        {
            get
            {
                return _percentagemMilhoUmido;
            }
            set
            {
                // Same equality rule as the dry percentage: only a numerically different value is
                // stored and registered.
                if (Decimal.Equals(_percentagemMilhoUmido, value))
                {
                    return;
                }

                _percentagemMilhoUmido = value;
                RegisterChange(NomesDePropriedades.PercentagemMilhoUmido);
            }
        }



        #endregion
    }

    
}
