/*
 * Groups the property names of CulturaBO as compile-time constants, so callers and listeners can
 * match notifications by name without repeating literal strings.
 */
namespace Domain.ControleAgricola
{
	/// <summary>
	/// Names of the properties of CulturaBO, as passed to its change notification.
	/// </summary>
	public static class Cultura
	{
		public static class Properties
		{
			/// <summary>
			/// Each value is nameof the constant itself, so it equals its own identifier, e.g.
			/// Ativo is "Ativo"; renaming a constant renames the string it carries.
			/// </summary>
			public const string Ativo = nameof(Ativo);
			public const string Cobertura = nameof(Cobertura);
			public const string Comercial = nameof(Comercial);
			public const string ContaCmv = nameof(ContaCmv);
			public const string FatorDeConversaoBushelSaca = nameof(FatorDeConversaoBushelSaca);
			public const string IdContaCmv = nameof(IdContaCmv);
			public const string IdContaCulturasEmFormacao = nameof(IdContaCulturasEmFormacao);
			public const string IdContaDeReceita = nameof(IdContaDeReceita);
			public const string IdUnidadeDeMedida = nameof(IdUnidadeDeMedida);
			public const string Nome = nameof(Nome);
			public const string PesoEspecifico = nameof(PesoEspecifico);
		}
	}
}
