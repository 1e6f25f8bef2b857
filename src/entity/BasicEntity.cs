using System;
using System.ComponentModel;

namespace Domain.entity
{
	/// <summary>
	/// Base of the mapped entities: key, version column and change notification.
	/// </summary>
	public class BasicEntity : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual int Id { get; set; }

		public virtual byte[] TimeStamp { get; set; }

		/// <summary>
		/// Marks the entity as changed by raising PropertyChanged for the named property.
		/// </summary>
		protected void AlteraEstado(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
