using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A crop and the accounts its costs and revenue go to.
	/// </summary>
	public class CulturaDTO
	{
		public string Nome { get; set; }

		public int Comercial { get; set; }

		public int Cobertura { get; set; }

		public bool Ativo { get; set; }

		public int IdUnidadeDeMedida { get; set; }

		public int? IdContaCulturasEmFormacao { get; set; }

		public int? IdContaCmv { get; set; }

		public int? IdContaDeReceita { get; set; }

		public decimal FatorDeConversaoBushelSaca { get; set; }

		public int PesoEspecifico { get; set; }
	}
}
