/*
 * Carries a field service order between layers: its issue date, execution period and status, with
 * the fields, inputs, machines and operators it involves.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A field service order with its fields, inputs, machines and operators.
	/// </summary>
	public class OrdemDeServicoDTO
	{
		public DateTime DataDeEmissao { get; set; }

		public DateTime DataExecucaoInicial { get; set; }

		public DateTime DataExecucaoFinal { get; set; }

		public string Situacao { get; set; }

		/// <summary>
		/// Like the other three lists, this starts null and stays null until the caller assigns it.
		/// </summary>
		public List<Lavoura> Lavouras { get; set; }

		public List<Insumo> Insumos { get; set; }

		public List<Maquina> Maquinas { get; set; }

		public List<Operador> Operadores { get; set; }

		public class Insumo
		{
		}

		public class Lavoura
		{
		}

		public class Maquina
		{
		}

		public class Operador
		{
		}
	}
}
