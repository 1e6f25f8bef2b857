using System;
using Domain.bo;

namespace Domain.ControleAgricola
{
	public class AnoAgricolaBO : BasicBO
	{
	}
}
