namespace Domain.Servicos
{
	/// <summary>
	/// Names of the properties of the service BOs, as passed to their change notification.
	/// </summary>
	public static class PropriedadesBO
	{
		public const string Codigo = nameof(Codigo);
		public const string Descricao = nameof(Descricao);
		public const string IdEmpresa = nameof(IdEmpresa);
		public const string NumeroDaUltimaNota = nameof(NumeroDaUltimaNota);
		public const string NumeroDoUltimoLoteDeRPS = nameof(NumeroDoUltimoLoteDeRPS);
		public const string NumeroDoUltimoRPS = nameof(NumeroDoUltimoRPS);
		public const string Serie = nameof(Serie);
		public const string TipoDeNota = nameof(TipoDeNota);
	}
}
