/*
 * Declares a repository contract with no members; implementers have nothing to provide.
 */
using System;

namespace Domain.interfaces
{
	public interface IFichaDeAplicacaoDeInsumosRepository
	{
	}
}
