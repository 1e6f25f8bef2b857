using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A stock item of the register.
	/// </summary>
	public class ItemDeEstoqueDTO
	{
		public int Id { get; set; }

		public string Nome { get; set; }

		/// <summary>
		/// Unit of measure the item is stored in.
		/// </summary>
		public int IdUnidade { get; set; }

		public UnidadeDeMedidaDTO Unidade { get; set; }

		public int IdGrupo { get; set; }

		public GrupoDeEstoqueDTO Grupo { get; set; }

		/// <summary>
		/// Whether a receipt of the item must have a weighing.
		/// </summary>
		public bool PesagemObrigatoria { get; set; }
	}
}
