/*
 * Declares TipoDeManutencaoBO, a BasicBO subclass with no members of its own.
 */
using System;
using Domain.bo;

namespace Domain.Frota
{
	public class TipoDeManutencaoBO : BasicBO
	{
	}
}
