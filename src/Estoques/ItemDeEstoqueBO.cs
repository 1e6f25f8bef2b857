using System;
using Domain.bo;

namespace Domain.Estoques
{
	/// <summary>
	/// A stock item of the register.
	/// </summary>
	public class ItemDeEstoqueBO : BasicBO
	{
		private string nome;

		private int idUnidade;

		private bool deduzirDescontos;

		private GrupoDeEstoqueBO grupoDeEstoque;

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

		/// <summary>
		/// Unit of measure the item is stored in.
		/// </summary>
		public int IdUnidade
		{
			get { return idUnidade; }
			set
			{
				if (idUnidade == value)
					return;

				idUnidade = value;
				OnPropertyChanged(nameof(IdUnidade));
			}
		}

		/// <summary>
		/// Whether a load of the item enters and leaves stock by its weight after discounts rather than before.
		/// </summary>
		public bool DeduzirDescontos
		{
			get { return deduzirDescontos; }
			set
			{
				if (deduzirDescontos == value)
					return;

				deduzirDescontos = value;
				OnPropertyChanged(nameof(DeduzirDescontos));
			}
		}

		/// <summary>
		/// The item's stock group, filled by the caller.
		/// </summary>
		public GrupoDeEstoqueBO GrupoDeEstoque
		{
			get { return grupoDeEstoque; }
			set
			{
				if (ReferenceEquals(grupoDeEstoque, value))
					return;

				grupoDeEstoque = value;
				OnPropertyChanged(nameof(GrupoDeEstoque));
			}
		}
	}
}
