using System;
using System.Collections.Generic;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for the system parameters, read by name.
	/// </summary>
	public interface IParametroDeSistemaRepository
	{
		/// <summary>
		/// The parameter as a date; null when it is not set.
		/// </summary>
		DateTime? ValorDeParametroAsNullableDateTime(string nome);

		/// <summary>
		/// The parameter as a whole number; 0 when it is not set.
		/// </summary>
		int ValorDeParametroAsInt(string nome);

		/// <summary>
		/// The parameter as a decimal number; 0 when it is not set.
		/// </summary>
		decimal ValorDeParametroAsDecimal(string nome);
	}
}
