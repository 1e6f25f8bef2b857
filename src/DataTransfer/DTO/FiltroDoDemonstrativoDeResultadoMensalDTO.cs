using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Filter of the monthly income statement report.
	/// </summary>
	public class FiltroDoDemonstrativoDeResultadoMensalDTO
	{
		/// <summary>
		/// Last month of the report, as year and month in one number (yyyyMM, e.g. 202403 for March 2024).
		/// </summary>
		public int MesFinal { get; set; }

		/// <summary>
		/// Companies selected; empty for all.
		/// </summary>
		public List<int> IdsEmpresas { get; set; } = new List<int>();

		/// <summary>
		/// Business units selected; empty for all.
		/// </summary>
		public List<int> IdsUnidadesDeNegocio { get; set; } = new List<int>();
	}
}
