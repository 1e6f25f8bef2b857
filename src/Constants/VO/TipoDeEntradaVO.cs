using System;

namespace Constants.VO
{
	public class TipoDeEntradaVO
	{
	}
}
