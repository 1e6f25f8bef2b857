namespace Domain.PlanejamentoAgricola
{
	/// <summary>
	/// Names of the properties of FazendaBO, as passed to its change notification.
	/// </summary>
	public static class CampoFazenda
	{
		public const string Ativa = nameof(Ativa);
		public const string IdEmpresa = nameof(IdEmpresa);
		public const string IdUnidadeDeNegocio = nameof(IdUnidadeDeNegocio);
		public const string InscricaoEstadual = nameof(InscricaoEstadual);
		public const string Nome = nameof(Nome);
	}
}
