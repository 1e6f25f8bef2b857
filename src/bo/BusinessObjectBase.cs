using System;
using System.ComponentModel;

namespace Domain.bo
{
	/// <summary>
	/// Base of the objects nested in a BO, such as an invoice's items and withholdings: change notification for the screens bound to them.
	/// </summary>
	public class BusinessObjectBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanged for the named property.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
