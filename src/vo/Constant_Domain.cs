namespace Domain.vo
{
	/// <summary>
	/// Names of the properties of CoberturaBO, as passed to its change notification.
	/// </summary>
	public static class Constant_Domain
	{
		public const string DataDaCobertura = nameof(DataDaCobertura);
		public const string IdAnimal = nameof(IdAnimal);
		public const string IdPesagemVacinacao = nameof(IdPesagemVacinacao);
		public const string NomeDoTouro = nameof(NomeDoTouro);
	}
}
