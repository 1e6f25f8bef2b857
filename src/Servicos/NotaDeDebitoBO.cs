using System;
using Domain.bo;

namespace Domain.Servicos
{
	public class NotaDeDebitoBO : BasicBO
	{
	}
}
