/*
 * Builds the recipient DTO of an invoice from one of three invoice-info types (`nfe200`, `nfe310`
 * and `nfe400` `TNFeInfNFe`). The public method dispatches on the runtime type to a private
 * overload for that type. The three overloads read the same recipient and address fields and map
 * them the same way, shortening neighbourhood, complement and number to fixed lengths.
 */
using System;

using Infra.TypeExtension;
using DataTransfer.DTO;

namespace Domain.Compras
{
	public class DestinatarioDeNotaFiscalFactory
	{
		/// <summary>
		/// Matching uses exact type equality, not `is`, so a subclass of any of the three types
		/// falls through to the exception. A null argument fails at `GetType()` before any check.
		/// </summary>
		public DestinatarioDeNotaFiscalDTO CriaDestinatario(object nfe)
		{
			var tipo = nfe.GetType();

			if (tipo == typeof(nfe200.TNFeInfNFe))
				return criaDestinatario(nfe as nfe200.TNFeInfNFe);

			if (tipo == typeof(nfe310.TNFeInfNFe))
				return criaDestinatario(nfe as nfe310.TNFeInfNFe);

			if (tipo == typeof(nfe400.TNFeInfNFe))
				return criaDestinatario(nfe as nfe400.TNFeInfNFe);

			// The message interpolates the full runtime type name, not a version number.
			throw new Exception(String.Format("XML versão {0} não suportada!", tipo));
		}

		private DestinatarioDeNotaFiscalDTO criaDestinatario(nfe200.TNFeInfNFe nfe)
		{
			// Unlike the emitter mapping, no field here is upper-cased or guarded with `?.`.
			// Neighbourhood and complement are cut to 40 characters and the number to 10; the rest
			// are copied as read.
			return new DestinatarioDeNotaFiscalDTO()
			{
				Bairro			 = nfe.dest.enderDest.xBairro.Truncate(40),
				Cep				 = nfe.dest.enderDest.CEP,
				CnpjCpf			 = nfe.dest.Item,
				CodigoDoMunicipio = nfe.dest.enderDest.cMun,
				Complemento		 = nfe.dest.enderDest.xCpl.Truncate(40),
				InscricaoEstadual = nfe.dest.IE,
				Logradouro		 = nfe.dest.enderDest.xLgr,
				Nome			 = nfe.dest.xNome,
				NomeDoMunicipio   = nfe.dest.enderDest.xMun,
				Numero			 = nfe.dest.enderDest.nro.Truncate(10),
				SiglaDoEstado	 = nfe.dest.enderDest.UF.ToString()
			};
		}

		/// <summary>
		/// Same mapping as the other two overloads; a change to one usually needs the same change
		/// in all three.
		/// </summary>
		private DestinatarioDeNotaFiscalDTO criaDestinatario(nfe310.TNFeInfNFe nfe)
		{
			return new DestinatarioDeNotaFiscalDTO()
			{
				Bairro			 = nfe.dest.enderDest.xBairro.Truncate(40),
				Cep				 = nfe.dest.enderDest.CEP,
				CnpjCpf			 = nfe.dest.Item,
				CodigoDoMunicipio = nfe.dest.enderDest.cMun,
				Complemento		 = nfe.dest.enderDest.xCpl.Truncate(40),
				InscricaoEstadual = nfe.dest.IE,
				Logradouro		 = nfe.dest.enderDest.xLgr,
				Nome			 = nfe.dest.xNome,
				NomeDoMunicipio   = nfe.dest.enderDest.xMun,
				Numero			 = nfe.dest.enderDest.nro.Truncate(10),
                SiglaDoEstado	 = nfe.dest.enderDest.UF.ToString()
			};
		}

		private DestinatarioDeNotaFiscalDTO criaDestinatario(nfe400.TNFeInfNFe nfe)
		{
			return new DestinatarioDeNotaFiscalDTO()
			{
				Bairro			 = nfe.dest.enderDest.xBairro.Truncate(40),
				Cep				 = nfe.dest.enderDest.CEP,
				CnpjCpf			 = nfe.dest.Item,
				CodigoDoMunicipio = nfe.dest.enderDest.cMun,
				Complemento		 = nfe.dest.enderDest.xCpl.Truncate(40),
				InscricaoEstadual = nfe.dest.IE,
				Logradouro		 = nfe.dest.enderDest.xLgr,
				Nome			 = nfe.dest.xNome,
				NomeDoMunicipio   = nfe.dest.enderDest.xMun,
				Numero			 = nfe.dest.enderDest.nro.Truncate(10),
                SiglaDoEstado	 = nfe.dest.enderDest.UF.ToString()
            };
		}
	}
}
