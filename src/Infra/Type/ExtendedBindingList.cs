using System;
using System.ComponentModel;

namespace Infra.Type
{
	/// <summary>
	/// A BindingList that screens bind to, with the extra operations the business objects use on it.
	/// </summary>
	public class ExtendedBindingList<T> : BindingList<T>
	{
		/// <summary>
		/// Removes every element. The list signals a single Reset (when list-changed events are
		/// raised), not one removal per element.
		/// </summary>
		public void ClearAll()
		{
			Clear();
		}
	}
}
