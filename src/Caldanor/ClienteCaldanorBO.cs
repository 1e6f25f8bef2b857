using System;
using System.Collections.Generic;
using System.Linq;
using Domain.bo;

namespace Domain.Caldanor
{
	/// <summary>
	/// A customer record read from the card operator's file, with the operation it asks for
	/// (I to add, A to change, E to remove).
	/// </summary>
	public class ClienteCaldanorBO : BasicBO
	{
		private string operacao;

		public string Operacao
		{
			get { return operacao; }
			set
			{
				if (operacao == value)
					return;

				operacao = value;
				OnPropertyChanged(nameof(Operacao));
			}
		}

		private string cnpjCpf;

		public string CnpjCpf
		{
			get { return cnpjCpf; }
			set
			{
				if (cnpjCpf == value)
					return;

				cnpjCpf = value;
				OnPropertyChanged(nameof(CnpjCpf));
			}
		}

		private int idContaContabil;

		public int IdContaContabil
		{
			get { return idContaContabil; }
			set
			{
				if (idContaContabil == value)
					return;

				idContaContabil = value;
				OnPropertyChanged(nameof(IdContaContabil));
			}
		}

		/// <summary>
		/// What is wrong with the record, one message each; empty when the record can be imported.
		/// </summary>
		public List<string> Valida()
		{
			var erros = new List<string>();

			if (string.IsNullOrWhiteSpace(CnpjCpf))
				erros.Add("CNPJ/CPF não informado!");
			else if (!CnpjCpf.All(c => c >= '0' && c <= '9') || (CnpjCpf.Length != 11 && CnpjCpf.Length != 14))
				erros.Add("CNPJ/CPF inválido: deve ter 11 (CPF) ou 14 (CNPJ) dígitos!");

			return erros;
		}
	}
}
