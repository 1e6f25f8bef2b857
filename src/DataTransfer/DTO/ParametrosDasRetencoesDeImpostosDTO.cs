using System;

namespace DataTransfer.DTO
{
	public class ParametrosDasRetencoesDeImpostosDTO
	{
		public class Parametro
		{
		}
	}
}
