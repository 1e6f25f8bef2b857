using System;
using Domain.bo;

namespace Domain.ControleAgricola
{
	/// <summary>
	/// A farm operation (sowing, spraying, harvesting...).
	/// </summary>
	public class OperacaoAgricolaBO : BasicBO
	{
		private string nome;

		public string Nome
		{
			get { return nome; }
			set
			{
				if (nome == value)
					return;

				nome = value;
				OnPropertyChanged(nameof(Nome));
			}
		}
	}
}
