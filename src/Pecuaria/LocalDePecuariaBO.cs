using System;
using Domain.bo;

namespace Domain.Pecuaria
{
	/// <summary>
	/// A livestock location (pen, barn, pasture) and the capacity it holds.
	/// </summary>
	public class LocalDePecuariaBO : BasicBO
	{
		private string nome;

		private bool ativo;

		private decimal capacidade;

		private int? idUnidadeDeMedidaDaCapacidade;

		private int? idItemDeEstoque;

		private int? idUnidadeDeNegocio;

		public string Nome
		{
			get { return nome; }
			set
			{
				if (nome == value)
					return;

				nome = value;
				OnPropertyChanged(nameof(Nome));
			}
		}

		public bool Ativo
		{
			get { return ativo; }
			set
			{
				if (ativo == value)
					return;

				ativo = value;
				OnPropertyChanged(nameof(Ativo));
			}
		}

		/// <summary>
		/// How much the location holds, in the unit IdUnidadeDeMedidaDaCapacidade.
		/// </summary>
		public decimal Capacidade
		{
			get { return capacidade; }
			set
			{
				if (capacidade == value)
					return;

				capacidade = value;
				OnPropertyChanged(nameof(Capacidade));
			}
		}

		public int? IdUnidadeDeMedidaDaCapacidade
		{
			get { return idUnidadeDeMedidaDaCapacidade; }
			set
			{
				if (idUnidadeDeMedidaDaCapacidade == value)
					return;

				idUnidadeDeMedidaDaCapacidade = value;
				OnPropertyChanged(nameof(IdUnidadeDeMedidaDaCapacidade));
			}
		}

		/// <summary>
		/// The stock item the location is linked to.
		/// </summary>
		public int? IdItemDeEstoque
		{
			get { return idItemDeEstoque; }
			set
			{
				if (idItemDeEstoque == value)
					return;

				idItemDeEstoque = value;
				OnPropertyChanged(nameof(IdItemDeEstoque));
			}
		}

		/// <summary>
		/// Business unit of the management accounts the location belongs to.
		/// </summary>
		public int? IdUnidadeDeNegocio
		{
			get { return idUnidadeDeNegocio; }
			set
			{
				if (idUnidadeDeNegocio == value)
					return;

				idUnidadeDeNegocio = value;
				OnPropertyChanged(nameof(IdUnidadeDeNegocio));
			}
		}
	}
}
