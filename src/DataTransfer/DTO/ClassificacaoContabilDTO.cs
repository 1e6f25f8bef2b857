using System;

namespace DataTransfer.DTO
{
	public class ClassificacaoContabilDTO
	{
		public class Item
		{
		}
	}
}
