using System;

namespace DataTransfer.DTO
{
	public class ContaContabilDTO
	{
	}
}
