namespace Domain.ControleAgricola
{
	/// <summary>
	/// Names of the properties of PermissaoDeAcessoALocalDeArmazenagemBO, as passed to its change notification.
	/// </summary>
	public static class PermissaoDeAcessoALocalDeArmazenagem
	{
		public static class Properties
		{
			public const string IdLocalDeArmazenagem = nameof(IdLocalDeArmazenagem);
			public const string IdUsuario = nameof(IdUsuario);
		}
	}
}
