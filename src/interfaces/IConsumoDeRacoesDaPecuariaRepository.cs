/*
 * Declares an empty repository contract, so any implementer satisfies it without members.
 */
using System;

namespace Domain.interfaces
{
	public interface IConsumoDeRacoesDaPecuariaRepository
	{
	}
}
