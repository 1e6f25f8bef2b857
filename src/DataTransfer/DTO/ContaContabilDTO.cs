/*
 * Carries an account's Id, reduced code and name as plain data.
 */
using System;

namespace DataTransfer.DTO
{
	public class ContaContabilDTO
	{
		public int Id { get; set; }

		public int CodigoReduzido { get; set; }

		public string Nome { get; set; }
	}
}
