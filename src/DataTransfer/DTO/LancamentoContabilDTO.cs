using System;

namespace DataTransfer.DTO
{
	public class LancamentoContabilDTO
	{
		public class Partida
		{
		}
	}
}
