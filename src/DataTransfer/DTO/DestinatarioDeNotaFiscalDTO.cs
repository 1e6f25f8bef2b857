using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// The recipient of an NF-e, as read from its XML.
	/// </summary>
	public class DestinatarioDeNotaFiscalDTO
	{
		public string CnpjCpf { get; set; }

		public string Nome { get; set; }

		public string InscricaoEstadual { get; set; }

		public string Logradouro { get; set; }

		public string Numero { get; set; }

		public string Complemento { get; set; }

		public string Bairro { get; set; }

		public string Cep { get; set; }

		public string CodigoDoMunicipio { get; set; }

		public string NomeDoMunicipio { get; set; }

		public string SiglaDoEstado { get; set; }
	}
}
