using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// An agricultural (crop) year.
	/// </summary>
	public class AnoAgricolaDTO
	{
		public int Id { get; set; }

		/// <summary>
		/// The year as shown to the user, e.g. "2023/2024".
		/// </summary>
		public string AnoFormatado { get; set; }
	}
}
