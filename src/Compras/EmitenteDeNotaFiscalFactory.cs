/*
 * Builds the issuer (emitter) DTO of an invoice from one of three invoice-info types, dispatching
 * on the exact runtime type to a per-type private overload. Each overload copies the issuer and
 * address fields and upper-cases most text. It shortens neighbourhood and complement to 40
 * characters and the number to 10. It passes the phone through `FormatadorDeTelefone`. The three
 * overloads have identical bodies and must be edited together.
 */
using System;

using DataTransfer.DTO;
using Infra.Service;
using Infra.TypeExtension;

namespace Domain.Compras
{
	public class EmitenteDeNotaFiscalFactory
	{
		/// <summary>
		/// Exact type equality is used, so derived types are rejected with the exception below; a
		/// null argument throws at `GetType()`.
		/// </summary>
		public EmitenteDeNotaFiscalDTO CriaEmitente(object nfe)
		{
			var tipo = nfe.GetType();

			if (tipo == typeof(nfe200.TNFeInfNFe))
				return criaEmitente(nfe as nfe200.TNFeInfNFe);

			if (tipo == typeof(nfe310.TNFeInfNFe))
				return criaEmitente(nfe as nfe310.TNFeInfNFe);

			if (tipo == typeof(nfe400.TNFeInfNFe))
				return criaEmitente(nfe as nfe400.TNFeInfNFe);

			throw new Exception(String.Format("XML versão {0} não suportada!", tipo));
		}

		private EmitenteDeNotaFiscalDTO criaEmitente(nfe200.TNFeInfNFe nfe)
		{
			var emitente = new EmitenteDeNotaFiscalDTO();

			// The `?.` chain makes an absent neighbourhood, complement, street or trade name come
			// out as null instead of throwing. Truncation happens before upper-casing.
			emitente.Bairro = nfe.emit.enderEmit.xBairro?.Truncate(40)?.ToUpper();
			emitente.Cep = nfe.emit.enderEmit.CEP;
			emitente.CnpjCpf = nfe.emit.Item;
			emitente.CodigoDoMunicipio = nfe.emit.enderEmit.cMun;
			emitente.Complemento = nfe.emit.enderEmit.xCpl?.Truncate(40)?.ToUpper();
			emitente.Logradouro = nfe.emit.enderEmit.xLgr?.ToUpper();
			// Name, municipality name and state are dereferenced without `?.`, so these must be
			// present or `ToUpper()` throws `NullReferenceException`.
			emitente.Nome = nfe.emit.xNome.ToUpper();
			emitente.NomeFantasia = nfe.emit.xFant?.ToUpper();
			emitente.NomeDoMunicipio = nfe.emit.enderEmit.xMun.ToUpper();
			emitente.Numero = nfe.emit.enderEmit.nro.Truncate(10);
			emitente.SiglaDoEstado = nfe.emit.enderEmit.UF.ToString().ToUpper();
			// A new formatter is created for each mapping; the raw phone value is handed to it
			// unchanged.
			emitente.Telefone = new FormatadorDeTelefone().Formata(nfe.emit.enderEmit.fone);
			// State and municipal registrations are copied without truncation or case change.
			emitente.InscricaoEstadual = nfe.emit.IE;
			emitente.InscricaoMunicipal = nfe.emit.IM;

			return emitente;
		}

		/// <summary>
		/// Mirror of the other overloads for the `nfe310` type.
		/// </summary>
		private EmitenteDeNotaFiscalDTO criaEmitente(nfe310.TNFeInfNFe nfe)
		{
			var emitente = new EmitenteDeNotaFiscalDTO();

			emitente.Bairro = nfe.emit.enderEmit.xBairro?.Truncate(40)?.ToUpper();
			emitente.Cep = nfe.emit.enderEmit.CEP;
			emitente.CnpjCpf = nfe.emit.Item;
			emitente.CodigoDoMunicipio = nfe.emit.enderEmit.cMun;
			emitente.Complemento = nfe.emit.enderEmit.xCpl?.Truncate(40)?.ToUpper();
			emitente.Logradouro = nfe.emit.enderEmit.xLgr?.ToUpper();
			emitente.Nome = nfe.emit.xNome.ToUpper();
			emitente.NomeFantasia = nfe.emit.xFant?.ToUpper();
			emitente.NomeDoMunicipio = nfe.emit.enderEmit.xMun.ToUpper();
			emitente.Numero = nfe.emit.enderEmit.nro.Truncate(10);
			emitente.SiglaDoEstado = nfe.emit.enderEmit.UF.ToString().ToUpper();
			emitente.Telefone = new FormatadorDeTelefone().Formata(nfe.emit.enderEmit.fone);
			emitente.InscricaoEstadual = nfe.emit.IE;
			emitente.InscricaoMunicipal = nfe.emit.IM;

			return emitente;
		}

		/// <summary>
		/// Mirror of the other overloads for the `nfe400` type.
		/// </summary>
		private EmitenteDeNotaFiscalDTO criaEmitente(nfe400.TNFeInfNFe nfe)
		{
			var emitente = new EmitenteDeNotaFiscalDTO();

			emitente.Bairro = nfe.emit.enderEmit.xBairro?.Truncate(40)?.ToUpper();
			emitente.Cep = nfe.emit.enderEmit.CEP;
			emitente.CnpjCpf = nfe.emit.Item;
			emitente.CodigoDoMunicipio = nfe.emit.enderEmit.cMun;
			emitente.Complemento = nfe.emit.enderEmit.xCpl?.Truncate(40)?.ToUpper();
			emitente.Logradouro = nfe.emit.enderEmit.xLgr?.ToUpper();
			emitente.Nome = nfe.emit.xNome.ToUpper();
			emitente.NomeFantasia = nfe.emit.xFant?.ToUpper();
			emitente.NomeDoMunicipio = nfe.emit.enderEmit.xMun.ToUpper();
			emitente.Numero = nfe.emit.enderEmit.nro.Truncate(10);
			emitente.SiglaDoEstado = nfe.emit.enderEmit.UF.ToString().ToUpper();
			emitente.Telefone = new FormatadorDeTelefone().Formata(nfe.emit.enderEmit.fone);
			emitente.InscricaoEstadual = nfe.emit.IE;
			emitente.InscricaoMunicipal = nfe.emit.IM;

			return emitente;
		}
	}
}
