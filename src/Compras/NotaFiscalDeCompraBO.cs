using System;
using Domain.bo;

namespace Domain.Compras
{
	public class NotaFiscalDeCompraBO : BasicBO
	{
		public class Retencao
		{
		}
	}
}
