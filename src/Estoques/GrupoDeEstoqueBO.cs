using System;
using Domain.bo;

namespace Domain.Estoques
{
	/// <summary>
	/// A stock group and the accounts its items are kept and consumed in.
	/// </summary>
	public class GrupoDeEstoqueBO : BasicBO
	{
		private string nome;

		private int idContaContabil;

		private int? idCustoDespesa;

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
		/// Stock account of the group's items.
		/// </summary>
		public int IdContaContabil
		{
			get { return idContaContabil; }
			set
			{
				if (idContaContabil == value)
					return;

				idContaContabil = value;
				OnPropertyChanged(nameof(IdContaContabil));
			}
		}

		/// <summary>
		/// Cost or expense account the group's items are charged to when consumed; null when none
		/// is set.
		/// </summary>
		public int? IdCustoDespesa
		{
			get { return idCustoDespesa; }
			set
			{
				if (idCustoDespesa == value)
					return;

				idCustoDespesa = value;
				OnPropertyChanged(nameof(IdCustoDespesa));
			}
		}
	}
}
