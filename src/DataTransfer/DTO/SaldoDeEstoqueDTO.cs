using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Stock balance of an item: quantity, stored value and average cost.
	/// </summary>
	public class SaldoDeEstoqueDTO
	{
		public int IdItem { get; set; }

		public decimal Quantidade { get; set; }

		/// <summary>
		/// Stored value of the whole balance.
		/// </summary>
		public decimal Valor { get; set; }

		public decimal CustoMedio { get; set; }

		/// <summary>
		/// Key of a balance by storage location and item. Two keys with the same location and item
		/// are equal, so a key built by the caller finds the balance in a dictionary.
		/// </summary>
		public class ChaveLocalItem : IEquatable<ChaveLocalItem>
		{
			public int IdLocal { get; set; }

			public int IdItem { get; set; }

			public bool Equals(ChaveLocalItem other)
			{
				if (other is null)
					return false;

				return IdLocal == other.IdLocal && IdItem == other.IdItem;
			}

			public override bool Equals(object obj)
			{
				return Equals(obj as ChaveLocalItem);
			}

			public override int GetHashCode()
			{
				return HashCode.Combine(IdLocal, IdItem);
			}
		}
	}
}
