namespace Domain.Vendas
{
	/// <summary>
	/// Names of the properties of FaturaPadraoBO, as passed to its change notification.
	/// </summary>
	public static class EnumFaturaPadrao
	{
		public const string IdContaContabil = nameof(IdContaContabil);
		public const string IdContaDescontoComercial = nameof(IdContaDescontoComercial);
		public const string IdContaReceita = nameof(IdContaReceita);
		public const string IdContaReceitaFrete = nameof(IdContaReceitaFrete);
		public const string IdFaturaPadrao = nameof(IdFaturaPadrao);
		public const string IdUnidadeDeNegocioFrete = nameof(IdUnidadeDeNegocioFrete);
		public const string Nome = nameof(Nome);
		public const string Percentagem = nameof(Percentagem);
		public const string Situacao = nameof(Situacao);
	}
}
