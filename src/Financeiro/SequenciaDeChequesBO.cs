/*
 * Declares SequenciaDeChequesBO, a BasicBO subclass with no members of its own.
 */
using System;
using Domain.bo;

namespace Domain.Financeiro
{
	public class SequenciaDeChequesBO : BasicBO
	{
	}
}
