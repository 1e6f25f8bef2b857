using System;

namespace Domain.entity
{
	/// <summary>
	/// A cost centre; IdUnidade is its business unit.
	/// </summary>
	public class CentroDeCusto
	{
		public int? IdUnidade { get; set; }
	}
}
