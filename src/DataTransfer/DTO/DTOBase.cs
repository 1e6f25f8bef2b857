using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Base of the data transfer objects: change notification for the screens bound to them.
	/// </summary>
	[DataContract]
	public class DTOBase : INotifyPropertyChanged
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
