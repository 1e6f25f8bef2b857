/*
 * Holds four values on a BasicBO subclass: IdAnimal, DataDaCobertura, NomeDoTouro and an optional
 * IdPesagemVacinacao. Each setter stores the new value and then calls SNC with that property's
 * Constant_Domain key, but only when the value differs, so assigning an equal value does nothing.
 */
using System;
using Domain.bo;
using Domain.vo;
using Infra;

namespace Domain.Pecuaria
{
    public class CoberturaBO : BasicBO
    {
        
        private int _IdAnimal;
        public int IdAnimal
        {
            get { return _IdAnimal; }
            set
            {
                // The guard means assigning 7 twice calls SNC once.
                if (_IdAnimal != value)
                {
                    _IdAnimal = value;
                    SNC(Constant_Domain.IdAnimal);
                }
            }
        }
        
        private DateTime _DataDaCobertura;
        public DateTime DataDaCobertura
        {
            get { return _DataDaCobertura; }
            set
            {
                if (_DataDaCobertura != value)
                {
                    _DataDaCobertura = value;
                    SNC(Constant_Domain.DataDaCobertura);
                }
            }
        }
        
        private string _NomeDoTouro;
        public string NomeDoTouro
        {
            get { return _NomeDoTouro; }
            set
            {
                // String != compares contents, so an equal but separate string does not count as a
                // change, and null to null is skipped too.
                if (_NomeDoTouro != value)
                {
                    _NomeDoTouro = value;
                    SNC(Constant_Domain.NomeDoTouro);
                }
            }
        }
        
        private int? _IdPesagemVacinacao;
        public int? IdPesagemVacinacao
        {
            get { return _IdPesagemVacinacao; }
            set
            {
                // Nullable comparison treats null versus 5 as a change, but null versus null as
                // equal.
                if (_IdPesagemVacinacao != value)
                {
                    _IdPesagemVacinacao = value;
                    SNC(Constant_Domain.IdPesagemVacinacao);
                }
            }
        }
    }
}
