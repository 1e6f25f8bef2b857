using System;

namespace Infra.Service
{
	public class ConversorParaExtenso
	{
	}
}
