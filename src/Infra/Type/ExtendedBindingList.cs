using System;

namespace Infra.Type
{
	public class ExtendedBindingList<T>
	{
	}
}
