namespace Domain.ControleAgricola
{
	/// <summary>
	/// Names of the properties of PermissaoDeAcessoAContaCorrenteBO, as passed to its change notification.
	/// </summary>
	public static class PermissaoDeAcessoAContaCorrente
	{
		public static class Properties
		{
			public const string IdContaCorrente = nameof(IdContaCorrente);
			public const string IdUsuario = nameof(IdUsuario);
		}
	}
}
