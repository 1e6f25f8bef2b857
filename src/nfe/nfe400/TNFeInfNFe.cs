namespace nfe400
{
	/// <summary>
	/// Information block of an NF-e of layout 4.00: the issuer and the recipient.
	/// </summary>
	public class TNFeInfNFe
	{
		public TNFeInfNFeEmit emit { get; set; }

		public TNFeInfNFeDest dest { get; set; }
	}
}
