using System;
using Domain.bo;

namespace Domain.Caldanor
{
	public class ClienteCaldanorBO : BasicBO
	{
	}
}
