/*
 * A business object that adds no members to those BasicBO supplies.
 */
using System;
using Domain.bo;

namespace Domain.PlanejamentoAgricola
{
	public class TalhaoBO : BasicBO
	{
	}
}
