using System;

namespace DataTransfer.DTO
{
	public class BaixaDeContasAPagarContraAdiantamentoDTO
	{
		public class Baixa
		{
		}
	}
}
