using System;

namespace Domain.entity
{
	/// <summary>
	/// A crop field: the company that farms it, its cost centre and business unit.
	/// </summary>
	public class Lavoura
	{
		public int IdEmpresa { get; set; }

		public int IdCentroDeCusto { get; set; }

		public CentroDeCusto CentroDeCusto { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }
	}
}
