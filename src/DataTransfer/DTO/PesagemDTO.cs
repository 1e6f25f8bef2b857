using System;

namespace DataTransfer.DTO
{
	/// <summary>
	/// A weighing tied to a supplier invoice. The invoice only checks whether one is present.
	/// </summary>
	public class PesagemDTO
	{
	}
}
