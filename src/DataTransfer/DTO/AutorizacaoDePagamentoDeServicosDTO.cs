using System;

namespace DataTransfer.DTO
{
	public class AutorizacaoDePagamentoDeServicosDTO
	{
		public class Parcela
		{
		}
	}
}
