using System;
using Domain.bo;

namespace Domain.Estoques
{
	/// <summary>
	/// A storage location of stock.
	/// </summary>
	public class LocalDeArmazenagemBO : BasicBO
	{
		private int idEmpresa;

		private int? idUnidadeDeNegocio;

		/// <summary>
		/// Company that owns the location.
		/// </summary>
		public int IdEmpresa
		{
			get { return idEmpresa; }
			set
			{
				if (idEmpresa == value)
					return;

				idEmpresa = value;
				OnPropertyChanged(nameof(IdEmpresa));
			}
		}

		/// <summary>
		/// Business unit of the management accounts the location belongs to.
		/// </summary>
		public int? IdUnidadeDeNegocio
		{
			get { return idUnidadeDeNegocio; }
			set
			{
				if (idUnidadeDeNegocio == value)
					return;

				idUnidadeDeNegocio = value;
				OnPropertyChanged(nameof(IdUnidadeDeNegocio));
			}
		}
	}
}
