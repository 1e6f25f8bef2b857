namespace nfe310
{
	/// <summary>
	/// Information block of an NF-e of layout 3.10: the issuer and the recipient.
	/// </summary>
	public class TNFeInfNFe
	{
		public TNFeInfNFeEmit emit { get; set; }

		public TNFeInfNFeDest dest { get; set; }
	}
}
