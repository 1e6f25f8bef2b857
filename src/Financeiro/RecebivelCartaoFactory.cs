using System;
using Domain.Caldanor;

namespace Domain.Financeiro
{
	public class RecebivelCartaoFactory
	{
		/// <summary>
		/// The receivable from the card operator for one budget of an invoiced service order: the
		/// gross value is the budget's parts and services (a missing value counting as zero),
		/// the commission is the operator's percentage of it rounded to cents, and the net value
		/// is what remains; e.g. 1000.00 at 3.5% gives 35.00 and 965.00. It falls due diasDePrazo
		/// days after the invoice date. DataDeFaturamento.Value throws if the order has no
		/// invoice date.
		/// </summary>
		public RecebivelCartaoBO CriaRecebivel(OrdemDeServicoCaldanorBO ordem, OrdemDeServicoCaldanorBO.Orcamento orcamento,
			int idEmpresa, int idCliente, int idOperadora, int diasDePrazo, decimal comissaoDaOperadora)
		{
			var valorBruto = orcamento.ValorDasPecas.GetValueOrDefault() + orcamento.ValorDosServicos.GetValueOrDefault();

			var valorDaComissao = Math.Round(valorBruto * (comissaoDaOperadora / 100m), 2);

			var dataDeFaturamento = ordem.DataDeFaturamento.Value.Date;

			return new RecebivelCartaoBO
			{
				IdEmpresa = idEmpresa,
				IdCliente = idCliente,
				IdOperadora = idOperadora,
				Origem = "Ordem de Serviço Caldanor",
				IdOrigem = ordem.Id,
				NumeroDocumento = ordem.NumeroDaOS.ToString(),
				DataDeEmissao = dataDeFaturamento,
				DataDeVencimento = dataDeFaturamento.AddDays(diasDePrazo),
				ValorBruto = valorBruto,
				PercentagemDeComissao = comissaoDaOperadora,
				ValorDaComissao = valorDaComissao,
				ValorLiquido = valorBruto - valorDaComissao
			};
		}
	}
}
