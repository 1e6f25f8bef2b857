/*
 * Holds an integer id, a year, a month and a decimal value, each behind a setter that does nothing
 * for an equal value and otherwise stores it and calls RegisterChange with that property's key.
 * Year and month feed the derived AnoEMes number, so changing either also registers AnoEMes.
 * Atualiza copies all four values from a DTO item through these same setters.
 */
using System;
using DataTransfer.DTO;
using Domain.bo;
using Infra.TypeExtension;

namespace Domain.Racoes
{
    public class CustoFabrilRacoesBO : BasicBO
    {
        private int _idGranja;
        private int _ano;
        private Int32 _mes;
        private decimal _valor;

        public int IdGranja
        {
            get { return _idGranja; }
            set
            {
                if(_idGranja == value) return;
                _idGranja = value;
                RegisterChange(NomesDePropriedades.IdGranja);
            }
        }

        public int Ano
        {
            get { return _ano; }
            set
            {
                if(_ano == value) return;
                _ano = value;
                // AnoEMes is computed from Ano, so a year change is also registered under AnoEMes,
                // before the Ano key itself.
                RegisterChange(NomesDePropriedades.AnoEMes);
                RegisterChange(NomesDePropriedades.Ano);
            }
        }

        public Int32 Mes
        {
            get { return _mes; }
            set
            {
                if(_mes == value) return;
                _mes = value;
                RegisterChange(NomesDePropriedades.AnoEMes);
                RegisterChange(NomesDePropriedades.Mes);
            }
        }

        public decimal Valor
        {
            get { return _valor; }
            set
            {
                if(decimal.Equals(_valor, value)) return;
                _valor = value;
                RegisterChange(NomesDePropriedades.Valor);
            }
        }

        public Int32 AnoEMes
        {
            get
            {
                // The month is zero-padded to two digits before the string goes to ToInt, e.g. Ano
                // 2023 and Mes 7 give "202307" and so 202307.
                return string.Format("{0}{1:00}", Ano, Mes).ToInt();
            }
        }

        public void Atualiza(CustosFabrisRacoesDTO.Custo dto)
        {
            // Each assignment goes through its setter, so only the values that differ from the
            // current ones get registered.
            Ano = dto.Ano;
            IdGranja = dto.IdGranja;
            Mes = dto.Mes;
            Valor = dto.Valor;
        }

       
    }
}
