using System;
using System.Collections.Generic;
using Domain.bo;

namespace Domain.Vendas
{
	/// <summary>
	/// An invoice (fatura) and its items.
	/// </summary>
	public class FaturaBO : BasicBO
	{
		private List<Item> itens = new List<Item>();

		public List<Item> Itens
		{
			get { return itens; }
			set
			{
				if (ReferenceEquals(itens, value))
					return;

				itens = value;
				OnPropertyChanged(nameof(Itens));
			}
		}

		/// <summary>
		/// An item of the invoice.
		/// </summary>
		public class Item : BusinessObjectBase
		{
			private string tipoDeOrigem;

			/// <summary>
			/// Kind of document the item comes from, e.g. "NOTA DE DÉBITO".
			/// </summary>
			public string TipoDeOrigem
			{
				get { return tipoDeOrigem; }
				set
				{
					if (tipoDeOrigem == value)
						return;

					tipoDeOrigem = value;
					OnPropertyChanged(nameof(TipoDeOrigem));
				}
			}
		}
	}
}
