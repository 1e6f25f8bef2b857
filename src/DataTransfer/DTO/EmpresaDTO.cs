/*
 * Carries a company's Id and corporate name as plain data.
 */
using System;

namespace DataTransfer.DTO
{
	public class EmpresaDTO
	{
		public int Id { get; set; }

		public string RazaoSocial { get; set; }
	}
}
