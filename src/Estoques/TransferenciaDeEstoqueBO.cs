/*
 * Declares TransferenciaDeEstoqueBO, a BasicBO subclass with no members of its own.
 */
using System;
using Domain.bo;

namespace Domain.Estoques
{
	public class TransferenciaDeEstoqueBO : BasicBO
	{
	}
}
