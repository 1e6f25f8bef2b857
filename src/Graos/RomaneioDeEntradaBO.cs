/*
 * Declares RomaneioDeEntradaBO, a BasicBO subclass with no members of its own.
 */
using System;
using Domain.bo;

namespace Domain.Graos
{
	public class RomaneioDeEntradaBO : BasicBO
	{
	}
}
