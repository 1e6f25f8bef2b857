using System;
using Domain.bo;

namespace Domain.ContabilidadeGerencial
{
	public class AnoAgricolaBO : BasicBO
	{
	}
}
