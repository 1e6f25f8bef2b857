using System;
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
	/// <summary>
	/// Store for customers and suppliers.
	/// </summary>
	public interface IClienteFornecedorRepository
	{
		ClienteFornecedorBO Consulta(int idClienteFornecedor);

		/// <summary>
		/// The CNPJ or CPF of every customer on file.
		/// </summary>
		List<string> ListaCnpjsCPfsDeClientes();

		List<ClienteFornecedorBO> ListaClientesComCnpj();

		List<ClienteFornecedorBO> ListaFornecedoresComCnpj();
	}
}
