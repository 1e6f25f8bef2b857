using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A withdrawal of materials against a material requisition.
	/// </summary>
	public class RetiradaDeMaterialDTO
	{
		public int IdRequisicaoDeMaterial { get; set; }

		public DateTime Data { get; set; }

		public List<Movimento> Movimentos { get; set; } = new List<Movimento>();

		/// <summary>
		/// One withdrawn item.
		/// </summary>
		public class Movimento
		{
			public int IdItem { get; set; }

			public string NomeDoItem { get; set; }

			public string NomeDaUnidade { get; set; }

			public decimal Quantidade { get; set; }

			public int? IdPesagem { get; set; }

			/// <summary>
			/// Cost account the withdrawn value is debited to.
			/// </summary>
			public int IdContaDebito { get; set; }
		}
	}
}
