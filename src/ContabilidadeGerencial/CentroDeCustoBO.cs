using System;
using DataTransfer.DTO;
using Domain.bo;
using Domain.Pecuaria;

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// Unidade para separar os custos em grupos para controle gerencial.
    /// </summary>
    public class CentroDeCustoBO : BasicBO
    {
        /// <summary>
        /// Identificador da unidade de negócio definida na contabilidade gerencial.
        /// </summary>
        public int? IdUnidade
        {
            get { return idUnidade; }
            set
            {
                // The equality guard keeps OnPropertyChanged from firing when the value does not
                // change. Setting the same id also keeps the cached UnidadeDeNegocio.
                if (idUnidade == value)
                    return;

                idUnidade = value;
                // Drops the cached business unit so the next read of UnidadeDeNegocio loads the
                // one for the new id. The cache must be cleared after the field changes, or the
                // old unit would stay attached to the new id.
                unidadeDeNegocio = null;
                OnPropertyChanged(NomesDePropriedades.IdUnidade);
            }
        }

        /// <summary>
        /// Nome da unidade.
        /// </summary>
        public string Nome
        {
            get { return nome; }
            set
            {
                if (nome == value)
                    return;

                nome = value;
                OnPropertyChanged(NomesDePropriedades.Nome);
            }
        }

        /// <summary>
        /// Define se a unidade está ou não ativa.
        /// </summary>
        public bool Ativo
        {
            get { return ativo; }
            set
            {
                if (ativo == value)
                    return;

                ativo = value;
                OnPropertyChanged(NomesDePropriedades.Ativo);
            }
        }

        /// <summary>
        /// <para>Tipo de atividade exercida na unidade:</para>
        /// <para>- PRODUTIVO: Unidade em que necessita de Entrada/Saída de estoque.</para>
        /// <para>- OPERACIONAL: Unidade de produção que pode lançar apenas nos módulos de rebanho/campo, contabilidade e imobilizado (sem estoque).</para>
        /// <para>- ADMINISTRATIVO: Terceirização ou serviços não operacionais.</para>
        /// </summary>
        public string Tipo
        {
            get { return tipo; }
            set
            {
                if (tipo == value)
                    return;

                tipo = value;
                OnPropertyChanged(NomesDePropriedades.Tipo);
            }
        }

        /// <summary>
        /// Identificador da unidade de medida referente à capacidade dessa unidade.
        /// </summary>
        public int? IdUnidadeDeMedida
        {
            get { return idUnidadeDeMedida; }
            set
            {
                if (idUnidadeDeMedida == value)
                    return;

                idUnidadeDeMedida = value;
                OnPropertyChanged(NomesDePropriedades.IdUnidadeDeMedida);
            }
        }

        /// <summary>
        /// Capacidade que essa unidade consegue atender.
        /// </summary>
        public decimal? Capacidade
        {
            get { return capacidade; }
            set
            {
                if (capacidade == value)
                    return;

                capacidade = value;
                OnPropertyChanged(NomesDePropriedades.Capacidade);
            }
        }

        /// <summary>
        /// Identificador do item definido no estoque referente a essa unidade.
        /// </summary>
        public int? IdItemDeEstoque
        {
            get { return idItemDeEstoque; }
            set
            {
                if (idItemDeEstoque == value)
                    return;

                idItemDeEstoque = value;
                OnPropertyChanged(NomesDePropriedades.IdItemDeEstoque);
            }
        }

        /// <summary>
        /// Quantidade de produção dentro do período especificado.
        /// </summary>
        public decimal? QuantidadeProduzida
        {
            get { return quantidadeProduzida; }
            set
            {
                if (quantidadeProduzida == value)
                    return;

                quantidadeProduzida = value;
                OnPropertyChanged(NomesDePropriedades.QuantidadeProduzida);
            }
        }

        /// <summary>
        /// <para>Período vigente da quantidade produzida:</para>
        /// <para>- Diário: Consultar produção atual.</para>
        /// <para>- Semanal: Consultar o somatório de produção atual.</para>
        /// </summary>
        public string Periodo
        {
            get { return periodo; }
            set
            {
                if (periodo == value)
                    return;

                periodo = value;
                OnPropertyChanged(NomesDePropriedades.Periodo);
            }
        }

        /// <summary>
        /// Descrição da origem da unidade de negócio.
        /// </summary>
        public string Origem
        {
            get { return origem; }
            set
            {
                if (origem == value)
                    return;

                origem = value;
                OnPropertyChanged(NomesDePropriedades.Origem);
            }
        }

        /// <summary>
        /// Identificador da origem da unidade de negócio. Ex: ID da pecuária referente aos locais de pecuária.
        /// </summary>
        public int? IdOrigem
        {
            get { return idOrigem; }
            set
            {
                if (idOrigem == value)
                    return;

                idOrigem = value;
                OnPropertyChanged(NomesDePropriedades.IdOrigem);
            }
        }

        /// <summary>
        /// Identificador da empresa em que a unidade pertence.
        /// </summary>
        public int? IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                if (idEmpresa == value)
                    return;

                idEmpresa = value;
                OnPropertyChanged(NomesDePropriedades.IdEmpresa);
            }
        }

        /// <summary>
        /// Dados da unidade de negócio conhecidos na contabilidade gerencial.
        /// </summary>
        public UnidadeDeNegocioDTO UnidadeDeNegocio
        {
            // Loaded lazily and kept until IdUnidade changes. It returns null only when no id is
            // set.
            get
            {
                if (unidadeDeNegocio != null)
                    return unidadeDeNegocio;

                if (idUnidade == null)
                    return null;

                // An id that the repository cannot resolve raises an exception instead of
                // returning null, so callers never see a dangling id as "no unit".
                unidadeDeNegocio = repositorio.UnidadesDeNegocio.Consulta((int)idUnidade);
                if (unidadeDeNegocio == null)
                    throw new Exception($"Unidade de negócio {idUnidade} não encontrada!");

                return unidadeDeNegocio;
            }
        }

        /// <summary>
        /// Atualiza um centro de custo de acordo com as informações de um local de pecuária.
        /// </summary>
        /// <param name="local">Local de pecuária.</param>
        public void Atualiza(LocalDePecuariaBO local)
        {
            // Each assignment goes through its setter, so only the fields that actually differ
            // from the location raise change notifications.
            Ativo = local.Ativo;
            Capacidade = local.Capacidade;
            IdItemDeEstoque = local.IdItemDeEstoque;
            // IdOrigem keeps the livestock location's Id, so the cost centre can be traced back to
            // the location it came from.
            IdOrigem = local.Id;
            IdUnidadeDeMedida = local.IdUnidadeDeMedidaDaCapacidade;
            // Setting IdUnidade here also invalidates any cached business unit.
            IdUnidade = local.IdUnidadeDeNegocio;
            Nome = local.Nome;
            // Origem and Tipo are fixed literals for centres built from livestock locations. They
            // always come out as a productive unit of origin "Local de pecuária", whatever they
            // held before.
            Origem = "Local de pecuária";
            Tipo = "Produtivo";
        }

        private int? idUnidade;
        private UnidadeDeNegocioDTO unidadeDeNegocio;
        private string nome;
        private bool ativo;
        private string tipo;
        private int? idUnidadeDeMedida;
        private decimal? capacidade;
        private int? idItemDeEstoque;
        private decimal? quantidadeProduzida;
        private string periodo;
        private string origem;
        private int? idOrigem;
        private int? idEmpresa;
    }
}
