using System;

namespace DataTransfer.DTO
{
	public class ParametrosDeIntegracaoFrotasDTO
	{
		public class Origem
		{
		}
	}
}
