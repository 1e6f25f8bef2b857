/*
 * An empty BasicBO subtype that declares no members of its own.
 */
using System;
using Domain.bo;

namespace Domain.Compras
{
	public class ResumoNFeBO : BasicBO
	{
	}
}
