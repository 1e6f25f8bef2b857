/*
 * Turns rejected customer and service order records into ExcecaoCaldanorBO objects that carry only
 * a message. Every public method builds a prefix with one of the three Descreve helpers, adds a
 * colon and the case text, and passes the string to Cria. As a result all messages share the shape
 * "prefix: reason".
 */
using System;

namespace Domain.Caldanor
{
	/// <summary>
	/// Builds the exception records of the card operator's import. Each message names the record
	/// (the customer's document, or the OS, its budget and the supplier's document) and the case.
	/// </summary>
	public class ExcecaoCaldanorFactory
	{
		public ExcecaoCaldanorBO CriaExcecaoDeClienteJaCadastrado(ClienteCaldanorBO cliente)
		{
			return Cria($"{DescreveCliente(cliente)}: cliente já cadastrado!");
		}

		public ExcecaoCaldanorBO CriaExcecaoDeClienteNaoCadastrado(ClienteCaldanorBO cliente)
		{
			return Cria($"{DescreveCliente(cliente)}: cliente não cadastrado!");
		}

		public ExcecaoCaldanorBO CriaExcecaoDeOperacaoNaoSuportada(ClienteCaldanorBO cliente)
		{
			// The operation is quoted as read; a null Operacao interpolates as an empty string and
			// yields "".
			return Cria($"{DescreveCliente(cliente)}: operação \"{cliente.Operacao}\" não suportada!");
		}

		public ExcecaoCaldanorBO CriaExcecao(ClienteCaldanorBO cliente, string erro)
		{
			return Cria($"{DescreveCliente(cliente)}: {erro}");
		}

		/// <summary>
		/// Takes one free-text message, such as an entry of the list that
		/// OrdemDeServicoCaldanorBO.Valida returns.
		/// </summary>
		public ExcecaoCaldanorBO CriaExcecao(OrdemDeServicoCaldanorBO ordem, string erro)
		{
			return Cria($"{DescreveOrdem(ordem)}: {erro}");
		}

		public ExcecaoCaldanorBO CriaExcecaoDeClienteNaoCadastrado(OrdemDeServicoCaldanorBO ordem)
		{
			// Names the customer by the order's CnpjDoCliente, since no ClienteCaldanorBO is at
			// hand here.
			return Cria($"{DescreveOrdem(ordem)}: cliente CNPJ/CPF {ordem.CnpjDoCliente} não cadastrado!");
		}

		public ExcecaoCaldanorBO CriaExcecaoDeFornecedorNaoCadastrado(OrdemDeServicoCaldanorBO ordem,
			OrdemDeServicoCaldanorBO.Orcamento orcamento)
		{
			return Cria($"{DescreveOrcamento(ordem, orcamento)}: fornecedor não cadastrado!");
		}

		public ExcecaoCaldanorBO CriaExcecaoDeFormaDeRebateNaoDefinida(OrdemDeServicoCaldanorBO ordem,
			OrdemDeServicoCaldanorBO.Orcamento orcamento)
		{
			return Cria($"{DescreveOrcamento(ordem, orcamento)}: forma de lançamento dos rebates " +
				"não definida no cadastro do fornecedor!");
		}

		public ExcecaoCaldanorBO CriaExcecaoDePercentagemDeRebateNaoDefinida(OrdemDeServicoCaldanorBO ordem,
			OrdemDeServicoCaldanorBO.Orcamento orcamento)
		{
			return Cria($"{DescreveOrcamento(ordem, orcamento)}: percentagem de rebate " +
				"não definida no cadastro do fornecedor!");
		}

		private static ExcecaoCaldanorBO Cria(string mensagem)
		{
			// Only Mensagem is set, and a new object is built on every call.
			return new ExcecaoCaldanorBO { Mensagem = mensagem };
		}

		private static string DescreveCliente(ClienteCaldanorBO cliente)
		{
			return $"Cliente CNPJ/CPF {cliente.CnpjCpf}";
		}

		private static string DescreveOrdem(OrdemDeServicoCaldanorBO ordem)
		{
			return $"OS {ordem.NumeroDaOS}";
		}

		private static string DescreveOrcamento(OrdemDeServicoCaldanorBO ordem,
			OrdemDeServicoCaldanorBO.Orcamento orcamento)
		{
			// The OS number comes from the order, not from orcamento.NumeroDaOS; with order 12 and
			// budget 3 the prefix starts "OS 12 orçamento 3 fornecedor CNPJ/CPF".
			return $"OS {ordem.NumeroDaOS} orçamento {orcamento.NumeroDoOrcamento} fornecedor CNPJ/CPF " +
				$"{orcamento.CnpjDoFornecedor}";
		}
	}
}
