using System;

namespace DataTransfer.DTO
{
	public class FaturaDTO
	{
		public class Duplicata
		{
		}

		public class Desconto
		{
		}

		public class Item
		{
		}
	}
}
