using System;

namespace Constants.VO
{
	/// <summary>
	/// The entry types of a supplier invoice. Each type exists once, so instances are compared
	/// with ==; <see cref="Tipo(int)"/> gives the instance for a stored Id.
	/// </summary>
	public class TipoDeEntradaVO
	{
		public static readonly TipoDeEntradaVO Normal = new TipoDeEntradaVO(1, "Normal", false);
		public static readonly TipoDeEntradaVO DespesasReembolsaveis = new TipoDeEntradaVO(2, "Despesas reembolsáveis", false);
		public static readonly TipoDeEntradaVO DespesasReembolsaveisGestaoDeFrotas = new TipoDeEntradaVO(3, "Despesas reembolsáveis - gestão de frotas", false);
		public static readonly TipoDeEntradaVO DebitoAutomatico = new TipoDeEntradaVO(4, "Débito automático", true);

		private static readonly TipoDeEntradaVO[] tipos = { Normal, DespesasReembolsaveis, DespesasReembolsaveisGestaoDeFrotas, DebitoAutomatico };

		private TipoDeEntradaVO(int id, string descricao, bool isDebitoAutomatico)
		{
			Id = id;
			Descricao = descricao;
			IsDebitoAutomatico = isDebitoAutomatico;
		}

		public int Id { get; }

		public string Descricao { get; }

		/// <summary>
		/// True for the automatic-debit entry, whose accounting classification is not derived from
		/// the invoice's accounting entry.
		/// </summary>
		public bool IsDebitoAutomatico { get; }

		/// <summary>
		/// The entry type with the given Id, or null when no type has it (e.g. 0, not informed).
		/// </summary>
		public static TipoDeEntradaVO Tipo(int id)
		{
			foreach (TipoDeEntradaVO tipo in tipos)
			{
				if (tipo.Id == id) return tipo;
			}
			return null;
		}
	}
}
