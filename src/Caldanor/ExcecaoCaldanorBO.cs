using System;
using Domain.bo;

namespace Domain.Caldanor
{
	/// <summary>
	/// A record of the card operator's file that was refused, with the reason.
	/// </summary>
	public class ExcecaoCaldanorBO : BasicBO
	{
		private string mensagem;

		public string Mensagem
		{
			get { return mensagem; }
			set
			{
				if (mensagem == value)
					return;

				mensagem = value;
				OnPropertyChanged(nameof(Mensagem));
			}
		}
	}
}
