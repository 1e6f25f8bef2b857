namespace Domain.ControleAgricola
{
	/// <summary>
	/// Names of the properties of PermissaoDeAcessoAEmpresaBO, as passed to its change notification.
	/// </summary>
	public static class PermissaoDeAcessoAEmpresa
	{
		public static class Properties
		{
			public const string IdEmpresa = nameof(IdEmpresa);
			public const string IdUsuario = nameof(IdUsuario);
		}
	}
}
