using System;
using Infra.Type;

namespace Domain.entity
{
	/// <summary>
	/// Item of a service invoice, usually made from a billable.
	/// </summary>
	public class ItemDeNotaFiscalDeServicosEntity
	{
		public int? IdServico { get; set; }

		public int IdFaturavel { get; set; }

		public int? IdContrato { get; set; }

		public string Descricao { get; set; }

		public decimal Quantidade { get; set; }

		public string UnidadeDeMedida { get; set; }

		public decimal ValorUnitario { get; set; }

		public decimal Valor { get; set; }

		public State State { get; set; }
	}
}
