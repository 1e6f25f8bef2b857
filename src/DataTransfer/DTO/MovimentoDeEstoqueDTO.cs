using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A stock movement: an ENTRADA or SAIDA of an item at a storage location, valued at average cost.
	/// </summary>
	public class MovimentoDeEstoqueDTO
	{
		public int Id { get; set; }

		public int IdItem { get; set; }

		/// <summary>
		/// The moved item, filled by the caller when the item's group is needed.
		/// </summary>
		public ItemDeEstoqueDTO ItemDeEstoque { get; set; }

		/// <summary>
		/// Storage location the movement applies to.
		/// </summary>
		public int IdLocal { get; set; }

		public int IdUsuario { get; set; }

		/// <summary>
		/// When the movement was recorded.
		/// </summary>
		public DateTime DataEHora { get; set; }

		/// <summary>
		/// Date the movement counts for in the stock balance.
		/// </summary>
		public DateTime DataReferencia { get; set; }

		/// <summary>
		/// "ENTRADA" or "SAIDA".
		/// </summary>
		public string Natureza { get; set; }

		public string NumeroDocumento { get; set; }

		public string Historico { get; set; }

		/// <summary>
		/// Quantity in the item's unit of measure.
		/// </summary>
		public decimal Quantidade { get; set; }

		public decimal NumeroDeVolumes { get; set; }

		public int IdUnidadeDeVolume { get; set; }

		public int IdUnidadeDeMedida { get; set; }

		/// <summary>
		/// Units of measure in one volume.
		/// </summary>
		public decimal Multiplo { get; set; }

		public string NumeroDoLote { get; set; }

		/// <summary>
		/// Kind of record that generated the movement, e.g. "Romaneio" or "Beneficiamento".
		/// </summary>
		public string Origem { get; set; }

		/// <summary>
		/// Id of the record that generated the movement.
		/// </summary>
		public int IdOrigem { get; set; }

		public int? IdPesagem { get; set; }

		/// <summary>
		/// Total value of the movement.
		/// </summary>
		public decimal Valor { get; set; }

		/// <summary>
		/// Value per unit of measure.
		/// </summary>
		public decimal CustoMedio { get; set; }
	}
}
