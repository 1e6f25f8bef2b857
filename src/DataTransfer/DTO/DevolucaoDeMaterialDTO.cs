using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A return to stock of materials withdrawn against a material requisition.
	/// </summary>
	public class DevolucaoDeMaterialDTO
	{
		public int IdRequisicaoDeMaterial { get; set; }

		public DateTime Data { get; set; }

		public List<Movimento> Movimentos { get; set; } = new List<Movimento>();

		/// <summary>
		/// One returned item.
		/// </summary>
		public class Movimento
		{
			public int IdItem { get; set; }

			public string NomeDoItem { get; set; }

			public string NomeDaUnidade { get; set; }

			public decimal Quantidade { get; set; }

			public int? IdPesagem { get; set; }

			/// <summary>
			/// Cost account the withdrawal was debited to, credited back by the return.
			/// </summary>
			public int IdContaDebito { get; set; }
		}
	}
}
