using System.Globalization;
using System.Runtime.CompilerServices;

namespace Domain.Tests
{
	/// <summary>
	/// The library formats dates and numbers for Brazil: every test runs under pt-BR.
	/// </summary>
	internal static class Cultura
	{
		[ModuleInitializer]
		internal static void DefinePtBr()
		{
			var ptBr = CultureInfo.GetCultureInfo("pt-BR");
			CultureInfo.DefaultThreadCurrentCulture = ptBr;
			CultureInfo.DefaultThreadCurrentUICulture = ptBr;
			CultureInfo.CurrentCulture = ptBr;
			CultureInfo.CurrentUICulture = ptBr;
		}
	}
}
