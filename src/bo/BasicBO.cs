using System;
using System.ComponentModel;
using Domain.interfaces;

namespace Domain.bo
{
	/// <summary>
	/// Base of the business objects: the record's key and version, the repository the caller
	/// hands in, and change notification for the screens bound to the object. The notification
	/// methods are one and the same under the names the BOs use.
	/// </summary>
	public class BasicBO : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected IRepositorio repositorio;

		public IRepositorio Repositorio
		{
			get { return repositorio; }
			set
			{
				if (ReferenceEquals(repositorio, value))
					return;

				repositorio = value;
				OnPropertyChanged(nameof(Repositorio));
			}
		}

		private int id;

		public virtual int Id
		{
			get { return id; }
			set
			{
				if (id == value)
					return;

				id = value;
				OnPropertyChanged(nameof(Id));
			}
		}

		private byte[] timeStamp;

		public byte[] TimeStamp
		{
			get { return timeStamp; }
			set
			{
				if (Equals(timeStamp, value))
					return;

				timeStamp = value;
				OnPropertyChanged(nameof(TimeStamp));
			}
		}

		/// <summary>
		/// Raises PropertyChanged for the named property.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected void OnPropertyValueChange(string propertyName) => OnPropertyChanged(propertyName);

		protected void NotifyPropertyChanged(string propertyName) => OnPropertyChanged(propertyName);

		protected void Notify(object propertyName) => OnPropertyChanged(propertyName?.ToString());

		protected void AlteraEstado(string propertyName) => OnPropertyChanged(propertyName);

		protected void RegisterChange(string propertyName) => OnPropertyChanged(propertyName);

		protected void PU(string propertyName) => OnPropertyChanged(propertyName);

		protected void SNC(string propertyName) => OnPropertyChanged(propertyName);

		protected void Atualizou(string propertyName) => OnPropertyChanged(propertyName);

		protected void Propriedade(string propertyName) => OnPropertyChanged(propertyName);
	}
}
