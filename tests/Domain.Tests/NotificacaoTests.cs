/*
 * Checks that CfopBO raises PropertyChanged with the property name only when a setter changes the
 * value, and that number formatting follows the current culture.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;
using Xunit;

namespace Domain.Tests
{
	public class NotificacaoTests
	{
		[Fact]
		public void SetterNotificaONomeDaPropriedadeSoQuandoOValorMuda()
		{
			var cfop = new CfopBO();
			var nomes = new List<string>();
			cfop.PropertyChanged += (s, e) => nomes.Add(e.PropertyName);

			cfop.Nome = "Venda";
			cfop.Nome = "Venda";
			cfop.Id = 5;

			Assert.Equal(new[] { "Nome", "Id" }, nomes);
			Assert.Equal("1.234,50", 1234.5m.ToString("#,##0.00"));
		}
	}
}
