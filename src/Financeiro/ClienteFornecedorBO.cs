using System;
using Domain.bo;
using Infra.TypeExtension;

namespace Domain.Financeiro
{
	/// <summary>
	/// A customer or supplier on file.
	/// </summary>
	public class ClienteFornecedorBO : BasicBO
	{
		private string nome;

		public string Nome
		{
			get { return nome; }
			set
			{
				if (nome == value)
					return;

				nome = value;
				OnPropertyChanged(nameof(Nome));
			}
		}

		private string cnpj;

		public string Cnpj
		{
			get { return cnpj; }
			set
			{
				if (cnpj == value)
					return;

				cnpj = value;
				OnPropertyChanged(nameof(Cnpj));
				OnPropertyChanged(nameof(CpfCnpjFormatado));
			}
		}

		/// <summary>
		/// The document with the CNPJ mask when it has 14 digits and the CPF mask when it has 11;
		/// empty otherwise.
		/// </summary>
		public string CpfCnpjFormatado
		{
			get
			{
				if (string.IsNullOrEmpty(cnpj))
					return string.Empty;

				if (cnpj.Length == 14)
					return cnpj.Formatted("##.###.###/####-##");

				if (cnpj.Length == 11)
					return cnpj.Formatted("###.###.###-##");

				return string.Empty;
			}
		}

		private string formaDeLancamentoDosRebates;

		/// <summary>
		/// How the supplier's rebates are booked: one of Constants.FormasDeLancamentoDeRebates.
		/// </summary>
		public string FormaDeLancamentoDosRebates
		{
			get { return formaDeLancamentoDosRebates; }
			set
			{
				if (formaDeLancamentoDosRebates == value)
					return;

				formaDeLancamentoDosRebates = value;
				OnPropertyChanged(nameof(FormaDeLancamentoDosRebates));
			}
		}

		private decimal percentagemDeRebateMateriais;

		public decimal PercentagemDeRebateMateriais
		{
			get { return percentagemDeRebateMateriais; }
			set
			{
				if (percentagemDeRebateMateriais == value)
					return;

				percentagemDeRebateMateriais = value;
				OnPropertyChanged(nameof(PercentagemDeRebateMateriais));
			}
		}

		private decimal percentagemDeRebateServicos;

		public decimal PercentagemDeRebateServicos
		{
			get { return percentagemDeRebateServicos; }
			set
			{
				if (percentagemDeRebateServicos == value)
					return;

				percentagemDeRebateServicos = value;
				OnPropertyChanged(nameof(PercentagemDeRebateServicos));
			}
		}
	}
}
