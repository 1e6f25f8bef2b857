using System;
using Domain.bo;

namespace Domain.Estoques
{
	/// <summary>
	/// A stock movement: an ENTRADA or SAIDA of an item at a storage location, valued at average cost.
	/// </summary>
	public class MovimentoDeEstoqueBO : BasicBO
	{
		private int idItem;

		private ItemDeEstoqueBO itemDeEstoque;

		private int idLocal;

		private LocalDeArmazenagemBO localDeArmazenagem;

		private int idUsuario;

		private DateTime dataEHora;

		private DateTime dataReferencia;

		private string natureza;

		private string historico;

		private decimal quantidade;

		private decimal numeroDeVolumes;

		private int idUnidadeDeVolume;

		private int idUnidadeDeMedida;

		private decimal multiplo;

		private string origem;

		private int idOrigem;

		private decimal valor;

		private decimal custoMedio;

		public int IdItem
		{
			get { return idItem; }
			set
			{
				if (idItem == value)
					return;

				idItem = value;
				itemDeEstoque = null;
				OnPropertyChanged(nameof(IdItem));
			}
		}

		/// <summary>
		/// The moved item: the one the caller set, else loaded on first read and kept until IdItem changes.
		/// </summary>
		public ItemDeEstoqueBO ItemDeEstoque
		{
			get { return itemDeEstoque ?? (itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItem)); }
			set
			{
				if (ReferenceEquals(itemDeEstoque, value))
					return;

				itemDeEstoque = value;
				OnPropertyChanged(nameof(ItemDeEstoque));
			}
		}

		/// <summary>
		/// Storage location the movement applies to.
		/// </summary>
		public int IdLocal
		{
			get { return idLocal; }
			set
			{
				if (idLocal == value)
					return;

				idLocal = value;
				localDeArmazenagem = null;
				OnPropertyChanged(nameof(IdLocal));
			}
		}

		/// <summary>
		/// The storage location: the one the caller set, else loaded on first read and kept until IdLocal changes.
		/// </summary>
		public LocalDeArmazenagemBO LocalDeArmazenagem
		{
			get { return localDeArmazenagem ?? (localDeArmazenagem = repositorio.LocaisDeArmazenagem.Consulta(idLocal)); }
			set
			{
				if (ReferenceEquals(localDeArmazenagem, value))
					return;

				localDeArmazenagem = value;
				OnPropertyChanged(nameof(LocalDeArmazenagem));
			}
		}

		public int IdUsuario
		{
			get { return idUsuario; }
			set
			{
				if (idUsuario == value)
					return;

				idUsuario = value;
				OnPropertyChanged(nameof(IdUsuario));
			}
		}

		/// <summary>
		/// When the movement was recorded.
		/// </summary>
		public DateTime DataEHora
		{
			get { return dataEHora; }
			set
			{
				if (dataEHora == value)
					return;

				dataEHora = value;
				OnPropertyChanged(nameof(DataEHora));
			}
		}

		/// <summary>
		/// Date the movement counts for in the stock balance.
		/// </summary>
		public DateTime DataReferencia
		{
			get { return dataReferencia; }
			set
			{
				if (dataReferencia == value)
					return;

				dataReferencia = value;
				OnPropertyChanged(nameof(DataReferencia));
			}
		}

		/// <summary>
		/// "ENTRADA" or "SAIDA".
		/// </summary>
		public string Natureza
		{
			get { return natureza; }
			set
			{
				if (natureza == value)
					return;

				natureza = value;
				OnPropertyChanged(nameof(Natureza));
			}
		}

		public string Historico
		{
			get { return historico; }
			set
			{
				if (historico == value)
					return;

				historico = value;
				OnPropertyChanged(nameof(Historico));
			}
		}

		/// <summary>
		/// Quantity in the item's unit of measure.
		/// </summary>
		public decimal Quantidade
		{
			get { return quantidade; }
			set
			{
				if (quantidade == value)
					return;

				quantidade = value;
				OnPropertyChanged(nameof(Quantidade));
			}
		}

		public decimal NumeroDeVolumes
		{
			get { return numeroDeVolumes; }
			set
			{
				if (numeroDeVolumes == value)
					return;

				numeroDeVolumes = value;
				OnPropertyChanged(nameof(NumeroDeVolumes));
			}
		}

		public int IdUnidadeDeVolume
		{
			get { return idUnidadeDeVolume; }
			set
			{
				if (idUnidadeDeVolume == value)
					return;

				idUnidadeDeVolume = value;
				OnPropertyChanged(nameof(IdUnidadeDeVolume));
			}
		}

		public int IdUnidadeDeMedida
		{
			get { return idUnidadeDeMedida; }
			set
			{
				if (idUnidadeDeMedida == value)
					return;

				idUnidadeDeMedida = value;
				OnPropertyChanged(nameof(IdUnidadeDeMedida));
			}
		}

		/// <summary>
		/// Units of measure in one volume.
		/// </summary>
		public decimal Multiplo
		{
			get { return multiplo; }
			set
			{
				if (multiplo == value)
					return;

				multiplo = value;
				OnPropertyChanged(nameof(Multiplo));
			}
		}

		/// <summary>
		/// Kind of record that generated the movement, e.g. "ConsumoDiarioDeRacao".
		/// </summary>
		public string Origem
		{
			get { return origem; }
			set
			{
				if (origem == value)
					return;

				origem = value;
				OnPropertyChanged(nameof(Origem));
			}
		}

		/// <summary>
		/// Id of the record that generated the movement.
		/// </summary>
		public int IdOrigem
		{
			get { return idOrigem; }
			set
			{
				if (idOrigem == value)
					return;

				idOrigem = value;
				OnPropertyChanged(nameof(IdOrigem));
			}
		}

		/// <summary>
		/// Total value of the movement.
		/// </summary>
		public decimal Valor
		{
			get { return valor; }
			set
			{
				if (valor == value)
					return;

				valor = value;
				OnPropertyChanged(nameof(Valor));
			}
		}

		/// <summary>
		/// Value per unit of measure.
		/// </summary>
		public decimal CustoMedio
		{
			get { return custoMedio; }
			set
			{
				if (custoMedio == value)
					return;

				custoMedio = value;
				OnPropertyChanged(nameof(CustoMedio));
			}
		}
	}
}
