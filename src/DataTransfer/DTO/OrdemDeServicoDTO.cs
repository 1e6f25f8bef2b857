using System;

namespace DataTransfer.DTO
{
	public class OrdemDeServicoDTO
	{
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
