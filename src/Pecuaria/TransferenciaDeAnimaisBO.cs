/*
 * Declares a business object with no members of its own beyond BasicBO.
 */
using System;
using Domain.bo;

namespace Domain.Pecuaria
{
	public class TransferenciaDeAnimaisBO : BasicBO
	{
	}
}
