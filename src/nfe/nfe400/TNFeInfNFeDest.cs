namespace nfe400
{
	/// <summary>
	/// Recipient of the invoice; Item holds its CNPJ or CPF.
	/// </summary>
	public class TNFeInfNFeDest
	{
		public string Item { get; set; }

		public string xNome { get; set; }

		public TEndereco enderDest { get; set; }

		public string IE { get; set; }
	}
}
