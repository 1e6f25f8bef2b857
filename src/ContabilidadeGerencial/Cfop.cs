namespace Domain.ContabilidadeGerencial
{
	/// <summary>
	/// Names of the properties of CfopBO, as passed to its change notification.
	/// </summary>
	public static class Cfop
	{
		public static class Properties
		{
			public const string CreditoIcms = nameof(CreditoIcms);
			public const string CreditoIcmsST = nameof(CreditoIcmsST);
			public const string CreditoIpi = nameof(CreditoIpi);
			public const string ForaDoEstado = nameof(ForaDoEstado);
			public const string Natureza = nameof(Natureza);
			public const string Nome = nameof(Nome);
			public const string UtilizavelEmNFSe = nameof(UtilizavelEmNFSe);
		}
	}
}
