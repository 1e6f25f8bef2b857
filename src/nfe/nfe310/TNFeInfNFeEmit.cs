namespace nfe310
{
	/// <summary>
	/// Issuer of the invoice; Item holds its CNPJ or CPF.
	/// </summary>
	public class TNFeInfNFeEmit
	{
		public string Item { get; set; }

		public string xNome { get; set; }

		public string xFant { get; set; }

		public TEnderEmi enderEmit { get; set; }

		public string IE { get; set; }

		public string IM { get; set; }
	}
}
