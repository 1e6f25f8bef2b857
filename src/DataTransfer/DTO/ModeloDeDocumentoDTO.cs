using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Document template: a text with bracketed tags that the factories fill.
	/// </summary>
	public class ModeloDeDocumentoDTO
	{
		public string Nome { get; set; }

		public string Texto { get; set; }
	}
}
