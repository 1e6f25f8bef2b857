using System;
using Domain.bo;

namespace Domain.ControleAgricola
{
	public class OrdemDeServicoBO : BasicBO
	{
	}
}
