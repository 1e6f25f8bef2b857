/*
 * Declares SaldoDeEstoqueBO, a BasicBO subclass with no members of its own.
 */
using System;
using Domain.bo;

namespace Domain.Estoques
{
	public class SaldoDeEstoqueBO : BasicBO
	{
	}
}
