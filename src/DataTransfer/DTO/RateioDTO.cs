using System;

namespace DataTransfer.DTO
{
	public class RateioDTO
	{
		public class Origem
		{
		}
	}
}
