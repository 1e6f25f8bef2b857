using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Domain.bo
{
	/// <summary>
	/// Base of the objects nested in a BO, such as an invoice's items and withholdings: change notification for the screens bound to them.
	/// </summary>
	[DataContract]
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
