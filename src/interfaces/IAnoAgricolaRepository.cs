using System;
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for crop years.
	/// </summary>
	public interface IAnoAgricolaRepository
	{
		AnoAgricolaBO Consulta(int idAnoAgricola);
	}
}
