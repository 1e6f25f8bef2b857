using System;

namespace DataTransfer.Factory
{
	public class ClassificacaoContabilFactory
	{
	}
}
