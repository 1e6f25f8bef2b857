/*
 * Maps one saved cash-flow filter, for a user, to the FiltroDeFluxoDeCaixa table through LINQ to
 * SQL attributes. Each setter returns early when the value is unchanged and otherwise calls
 * AlteraEstado with the property's name, so only real changes are recorded. The boolean flags and
 * the criterion are stored as smallint. NomeDoUsuario and Itens carry no Column attribute, so they
 * are not mapped to columns of this table.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;

namespace Domain.entity
{
    [Table(Name = "FiltroDeFluxoDeCaixa")]
    public class FiltroDeFluxoDeCaixaEntity : BasicEntity
    {
        private DateTime dataAlteracao;

        private int id;

        /// <summary>
        /// The database generates the key on insert.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;
                id = value;
                AlteraEstado(NomesDePropriedades.Id);
            }
        }

        private byte[] timeStamp;

        /// <summary>
        /// As the version column, LINQ to SQL compares it on update to detect concurrent changes.
        /// Equals on byte arrays compares references, so an equal copy still counts as a change.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                if (Equals(timeStamp, value))
                    return;

                timeStamp = value;
                AlteraEstado(NomesDePropriedades.TimeStamp);
            }
        }

        private string nome;

        [Column]
        public string Nome
        {
            get => nome;
            set
            {
                // The comparison is ordinal, so a name that differs only in letter case counts as
                // a change.
                if (string.Equals(nome, value, StringComparison.Ordinal))
                    return;

                nome = value;
                AlteraEstado(NomesDePropriedades.Nome);
            }
        }

        private int idUsuario;

        [Column]
        public int IdUsuario
        {
            get => idUsuario;
            set
            {
                if (idUsuario == value)
                    return;

                idUsuario = value;
                AlteraEstado(NomesDePropriedades.IdUsuario);
            }
        }

        [Column]
        public DateTime DataAlteracao
        {
            get => dataAlteracao;
            set
            {
                // DateTime.Equals compares ticks and ignores Kind. A value with the same ticks but
                // a Local kind therefore returns early and keeps the stored Utc kind.
                if (DateTime.Equals(dataAlteracao, value))
                    return;

                // SpecifyKind only relabels the value as Utc and does not convert it. A local
                // 10:00 is stored as 10:00 UTC.
                dataAlteracao = DateTime.SpecifyKind(value, DateTimeKind.Utc);

                AlteraEstado(NomesDePropriedades.DataAlteracao);
            }
        }

        private bool considerarOrdensDeCompra;

        /// <summary>
        /// The bool is persisted as a smallint column.
        /// </summary>
        [Column(DbType = "smallint")]
        public bool ConsiderarOrdensDeCompra
        {
            get => considerarOrdensDeCompra;
            set
            {
                if (considerarOrdensDeCompra == value)
                    return;

                considerarOrdensDeCompra = value;
                AlteraEstado(NomesDePropriedades.ConsiderarOrdensDeCompra);
            }
        }

        private bool considerarServicosAFaturar;

        [Column(DbType = "smallint")]
        public bool ConsiderarServicosAFaturar
        {
            get => considerarServicosAFaturar;
            set
            {
                if (considerarServicosAFaturar == value)
                    return;

                considerarServicosAFaturar = value;
                AlteraEstado(NomesDePropriedades.ConsiderarServicosAFaturar);
            }
        }

        private bool considerarContasAPagarVencidas;

        [Column(DbType = "smallint")]
        public bool ConsiderarContasAPagarVencidas
        {
            get => considerarContasAPagarVencidas;
            set
            {
                if (considerarContasAPagarVencidas == value)
                    return;

                considerarContasAPagarVencidas = value;
                AlteraEstado(NomesDePropriedades.ConsiderarContasAPagarVencidas);
            }
        }

        private bool considerarContasAReceberVencidas;

        [Column(DbType = "smallint")]
        public bool ConsiderarContasAReceberVencidas
        {
            get => considerarContasAReceberVencidas;
            set
            {
                if (considerarContasAReceberVencidas == value)
                    return;

                considerarContasAReceberVencidas = value;
                AlteraEstado(NomesDePropriedades.ConsiderarContasAReceberVencidas);
            }
        }

        private int criterioVencimento;

        /// <summary>
        /// The criterion is kept as a plain int in a smallint column, and this setter does not
        /// check its range.
        /// </summary>
        [Column(DbType = "smallint")]
        public int CriterioVencimento
        {
            get => criterioVencimento;
            set
            {
                if (criterioVencimento == value)
                    return;

                criterioVencimento = value;
                AlteraEstado(NomesDePropriedades.CriterioVencimento);
            }
        }

        private string nomeDoUsuario;

        /// <summary>
        /// Not mapped, so it is not stored in this table's row.
        /// </summary>
        public string NomeDoUsuario
        {
            get => nomeDoUsuario;
            set
            {
                if (string.Equals(nomeDoUsuario, value, StringComparison.Ordinal))
                    return;

                nomeDoUsuario = value;
                AlteraEstado(NomesDePropriedades.NomeDoUsuario);
            }
        }

        private List<Domain.entity.ItemDeFiltroDeFluxoDeCaixa> itens;

        /// <summary>
        /// The filter's items are held here without a Column mapping. Replacing the list with a
        /// different instance calls AlteraEstado, while adding to it does not.
        /// </summary>
        public List<Domain.entity.ItemDeFiltroDeFluxoDeCaixa> Itens
        {
            get => itens;
            set
            {
                if (Equals(itens, value))
                    return;

                itens = value;
                AlteraEstado(NomesDePropriedades.Itens);
            }
        }
    }
}
