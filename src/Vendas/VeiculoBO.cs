/*
 * Business object whose whole state is what BasicBO provides.
 */
using System;
using Domain.bo;

namespace Domain.Vendas
{
	public class VeiculoBO : BasicBO
	{
	}
}
