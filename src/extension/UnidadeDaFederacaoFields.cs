namespace Domain.extension
{
	/// <summary>
	/// Names of the properties of UnidadeDaFederacaoBO, as passed to its change notification.
	/// </summary>
	public static class UnidadeDaFederacaoFields
	{
		public const string Nome = nameof(Nome);
		public const string Sigla = nameof(Sigla);
	}
}
