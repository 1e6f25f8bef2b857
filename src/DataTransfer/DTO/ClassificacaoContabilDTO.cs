using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
	/// <summary>
	/// The accounting classification of a value of a company: the lines (account, cost centre,
	/// business unit, value) it is split into.
	/// </summary>
	public class ClassificacaoContabilDTO
	{
		public int IdEmpresa { get; set; }

		public List<Item> Itens { get; set; } = new List<Item>();

		/// <summary>
		/// An independent copy: the lines are copied too, so changing the copy leaves this one as
		/// it is.
		/// </summary>
		public ClassificacaoContabilDTO Clona()
		{
			return new ClassificacaoContabilDTO
			{
				IdEmpresa = IdEmpresa,
				Itens = Itens == null ? null : Itens.Select(i => new Item
				{
					IdContaContabil = i.IdContaContabil,
					IdCentroDeCusto = i.IdCentroDeCusto,
					IdUnidadeDeNegocio = i.IdUnidadeDeNegocio,
					Valor = i.Valor
				}).ToList()
			};
		}

		/// <summary>
		/// Removes all the lines of the classification.
		/// </summary>
		public void SuprimeItens()
		{
			if (Itens != null) Itens.Clear();
		}

		public class Item
		{
			/// <summary>
			/// Null while the line has no account yet.
			/// </summary>
			public int? IdContaContabil { get; set; }

			public int? IdCentroDeCusto { get; set; }

			public int? IdUnidadeDeNegocio { get; set; }

			public decimal Valor { get; set; }
		}
	}
}
