/*
 * Checks that the issuer and recipient factories read the same party data from the nfe200, nfe310
 * and nfe400 layout classes, given as object, and produce identical DTOs. The same values are fed
 * through each layout, so any layout-specific mapping difference breaks one theory case. Issuer
 * fields are upper-cased, cut to fixed lengths and the phone is masked, while recipient fields
 * keep their case. Any other input type is rejected with a message that carries the runtime type
 * name.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Compras;
using Xunit;

namespace Domain.Tests
{
	public class NotasDeFornecedorNFeTests
	{
		/// <summary>
		/// The district is 20 characters plus 30 x's, 50 in total, so both factories can be seen
		/// cutting it to 40 characters.
		/// </summary>
		static readonly string Bairro = "Jardim das Américas " + new string('x', 30);

		/// <summary>
		/// Each row holds one layout's TNFeInfNFe with identical data; Item carries the CNPJ for
		/// both parties.
		/// </summary>
		public static IEnumerable<object[]> Layouts()
		{
			yield return new object[] { new nfe200.TNFeInfNFe
			{
				emit = new nfe200.TNFeInfNFeEmit { Item = "12345678000195", xNome = "Agro Sul Ltda", IE = "9012", IM = "77", enderEmit = new nfe200.TEnderEmi { xLgr = "Rua das Flores", nro = "123456789012", xBairro = Bairro, cMun = "4106902", xMun = "Curitiba", UF = nfe200.TUf.PR, CEP = "81530000", fone = "4133334444" } },
				dest = new nfe200.TNFeInfNFeDest { Item = "98765432000110", xNome = "Fazenda Boa Vista", IE = "3456", enderDest = new nfe200.TEndereco { xLgr = "Estrada 5", nro = "km 12", xCpl = "Sede", xBairro = Bairro, cMun = "5103403", xMun = "Cuiabá", UF = nfe200.TUf.MT, CEP = "78000000" } }
			} };
			yield return new object[] { new nfe310.TNFeInfNFe
			{
				emit = new nfe310.TNFeInfNFeEmit { Item = "12345678000195", xNome = "Agro Sul Ltda", IE = "9012", IM = "77", enderEmit = new nfe310.TEnderEmi { xLgr = "Rua das Flores", nro = "123456789012", xBairro = Bairro, cMun = "4106902", xMun = "Curitiba", UF = nfe310.TUf.PR, CEP = "81530000", fone = "4133334444" } },
				dest = new nfe310.TNFeInfNFeDest { Item = "98765432000110", xNome = "Fazenda Boa Vista", IE = "3456", enderDest = new nfe310.TEndereco { xLgr = "Estrada 5", nro = "km 12", xCpl = "Sede", xBairro = Bairro, cMun = "5103403", xMun = "Cuiabá", UF = nfe310.TUf.MT, CEP = "78000000" } }
			} };
			yield return new object[] { new nfe400.TNFeInfNFe
			{
				emit = new nfe400.TNFeInfNFeEmit { Item = "12345678000195", xNome = "Agro Sul Ltda", IE = "9012", IM = "77", enderEmit = new nfe400.TEnderEmi { xLgr = "Rua das Flores", nro = "123456789012", xBairro = Bairro, cMun = "4106902", xMun = "Curitiba", UF = nfe400.TUf.PR, CEP = "81530000", fone = "4133334444" } },
				dest = new nfe400.TNFeInfNFeDest { Item = "98765432000110", xNome = "Fazenda Boa Vista", IE = "3456", enderDest = new nfe400.TEndereco { xLgr = "Estrada 5", nro = "km 12", xCpl = "Sede", xBairro = Bairro, cMun = "5103403", xMun = "Cuiabá", UF = nfe400.TUf.MT, CEP = "78000000" } }
			} };
		}

		[Theory]
		[MemberData(nameof(Layouts))]
		public void CriaEmitenteDeCadaLayout(object nfe)
		{
			EmitenteDeNotaFiscalDTO emitente = new EmitenteDeNotaFiscalFactory().CriaEmitente(nfe);

			Assert.Equal(("12345678000195", "AGRO SUL LTDA", null, "9012", "77"), (emitente.CnpjCpf, emitente.Nome, emitente.NomeFantasia, emitente.InscricaoEstadual, emitente.InscricaoMunicipal));
			// The 12-character number is cut to its first 10 characters. The complement and trade
			// name stay null because none is given.
			Assert.Equal(("RUA DAS FLORES", "1234567890", null, "JARDIM DAS AMÉRICAS XXXXXXXXXXXXXXXXXXXX"), (emitente.Logradouro, emitente.Numero, emitente.Complemento, emitente.Bairro));
			// The state enum becomes its two-letter text, and the 10-digit phone is formatted as
			// "(41) 3333-4444".
			Assert.Equal(("81530000", "4106902", "CURITIBA", "PR", "(41) 3333-4444"), (emitente.Cep, emitente.CodigoDoMunicipio, emitente.NomeDoMunicipio, emitente.SiglaDoEstado, emitente.Telefone));
		}

		[Theory]
		[MemberData(nameof(Layouts))]
		public void CriaDestinatarioDeCadaLayout(object nfe)
		{
			DestinatarioDeNotaFiscalDTO destinatario = new DestinatarioDeNotaFiscalFactory().CriaDestinatario(nfe);

			// Unlike the issuer, the recipient keeps the original case of its name, street and
			// city.
			Assert.Equal(("98765432000110", "Fazenda Boa Vista", "3456"), (destinatario.CnpjCpf, destinatario.Nome, destinatario.InscricaoEstadual));
			Assert.Equal(("Estrada 5", "km 12", "Sede", "Jardim das Américas xxxxxxxxxxxxxxxxxxxx"), (destinatario.Logradouro, destinatario.Numero, destinatario.Complemento, destinatario.Bairro));
			Assert.Equal(("78000000", "5103403", "Cuiabá", "MT"), (destinatario.Cep, destinatario.CodigoDoMunicipio, destinatario.NomeDoMunicipio, destinatario.SiglaDoEstado));
		}

		[Fact]
		public void RecusaOutroTipoDeNFe()
		{
			// A raw XML string is not read either: only the layout classes are accepted, and the
			// message shows the runtime type's full name.
			var emitente = Assert.Throws<Exception>(() => new EmitenteDeNotaFiscalFactory().CriaEmitente("<NFe/>"));
			var destinatario = Assert.Throws<Exception>(() => new DestinatarioDeNotaFiscalFactory().CriaDestinatario(new object()));

			Assert.Equal("XML versão System.String não suportada!", emitente.Message);
			Assert.Equal("XML versão System.Object não suportada!", destinatario.Message);
		}
	}
}
