/*
 * Builds FaturavelDTO billing records from three sources: a billed fleet service order, a monthly
 * administration fee, and a rebate on a service order. Each overload copies identifying fields
 * from its source into a new record with Situacao "Aguardando encaminhamento" and IdEmpresa fixed
 * at 1, and works out the amounts and due date itself. The first two overloads compute the due
 * date the same way from the origin's parameters, while the rebate is due on the current day. The
 * class keeps no state, so calls don't affect each other.
 */
using DataTransfer.DTO;
using Domain.Compras;
using Domain.entity;
using Infra.TypeExtension;
using System;

namespace Domain.Servicos
{
    public class FaturavelFactory
    {
        // Criação a partir de uma OS faturada
        public FaturavelDTO Cria(OrdemDeServicoFrotasBO ordemDeServico, ParametrosDeIntegracaoFrotasDTO.Origem origem, int idCliente, int idSacado)
        {
            // Each contractual discount is a percentage of its own base (parts here, services on
            // the next line), rounded to two places with decimal.Round's default banker's
            // rounding. For example, parts of 1000.00 at 10% give 100.00, and a midpoint such as
            // 0.125 rounds to 0.12. A zero percentage gives zero without multiplying.
            var descontoContratualPecas = origem.DescontoContratualPecas == decimal.Zero ? decimal.Zero : decimal.Round(ordemDeServico.ValorDasPecas * (origem.DescontoContratualPecas / 100), 2);
            var descontoContratualServicos = origem.DescontoContratualServicos == decimal.Zero ? decimal.Zero : decimal.Round(ordemDeServico.ValorDosServicos * (origem.DescontoContratualServicos / 100), 2);

            // Only the exact, case-sensitive text "Dias corridos" adds calendar days to today. Any
            // other value, null included, passes the day count to MyDate.AdicionaDiasUteis
            // instead.
            var dataDeVencimento = origem.MetodoDeCalculoVencimentoFaturas == "Dias corridos" ?
                DateTime.Today.AddDays(origem.DiasVencimentoFaturas) :
                new MyDate().AdicionaDiasUteis(DateTime.Today, origem.DiasVencimentoFaturas);

            // Each discount is subtracted from its own base, so ValorTotal equals ValorMateriais
            // plus ValorServicos. Parts of 1000.00 less 100.00 plus services of 500.00 with no
            // discount give 1400.00. DataDeCriacao drops the time part of the billing date.
            return new FaturavelDTO
            {
                DataDeVencimento = dataDeVencimento,
                Descricao = $"OS {ordemDeServico.NumeroDaOS}",
                IdCliente = idCliente,
                IdEmpresa = 1,
                IdOrigem = ordemDeServico.NumeroDaOS,
                Origem = "Ordem de serviço",
                Situacao = "Aguardando encaminhamento",
                ValorTotal = ordemDeServico.ValorDasPecas - descontoContratualPecas + ordemDeServico.ValorDosServicos - descontoContratualServicos,
                IdSacado = idSacado,
                ValorMateriais = ordemDeServico.ValorDasPecas - descontoContratualPecas,
                ValorServicos = ordemDeServico.ValorDosServicos - descontoContratualServicos,
                NumeroDaNotaDeEmpenho = ordemDeServico.NumeroDaNotaDeEmpenho,
                NumeroDaDotacao = ordemDeServico.NumeroDaDotacao,
                NomeDoDepartamento = ordemDeServico.NomeDepartamento,
                NomeDaUnidade = ordemDeServico.NomeUnidade,
                NomeDoCentroDeCustos = ordemDeServico.NomeCentroDeCusto,
                PlacaOuIdentificacao = ordemDeServico.PlacaOuIdentificacao,
                DataDeCriacao = ordemDeServico.DataDeFaturamento.Date
            };
        }

        // Criação a partir da taxa de administração em R$
        public FaturavelDTO Cria(TaxaDeAdministracaoJMKBO taxaDeAdministracao, ParametrosDeIntegracaoFrotasDTO.Origem origem, int idCliente, int idSacado)
        {
            var dataDeVencimento = origem.MetodoDeCalculoVencimentoFaturas == "Dias corridos" ?
                DateTime.Today.AddDays(origem.DiasVencimentoFaturas) :
                new MyDate().AdicionaDiasUteis(DateTime.Today, origem.DiasVencimentoFaturas);

            // Only ValorTotal carries an amount here. The active-vehicle count fills both
            // Quantidade and the description, and MesDeReferencia is inserted as stored.
            return new FaturavelDTO
            {
                DataDeVencimento = dataDeVencimento,
                Descricao = $"Taxa de administração de {taxaDeAdministracao.NumeroDeVeiculosAtivos} veículos ref. {taxaDeAdministracao.MesDeReferencia}",
                IdCliente = idCliente,
                IdEmpresa = 1,
                IdOrigem = taxaDeAdministracao.Id,
                Origem = "Taxa de administração",
                Situacao = "Aguardando encaminhamento",
                ValorTotal = taxaDeAdministracao.ValorTotal,
                IdSacado = idSacado,
                NumeroDaNotaDeEmpenho = taxaDeAdministracao.NumeroDaNotaDeEmpenho,
                NumeroDaDotacao = taxaDeAdministracao.NumeroDaDotacao,
                NomeDoCentroDeCustos = taxaDeAdministracao.NomeDoCentroDeCustos,
                Quantidade = taxaDeAdministracao.NumeroDeVeiculosAtivos                
            };
        }

        // Criação a partir do rebate em R$
        public FaturavelDTO Cria(
            OrdemDeServicoFrotasBO ordemDeServico,
            OrdemDeServicoFrotasBO.Orcamento orcamento, 
            ParametrosDeIntegracaoFrotasDTO.Origem origem, 
            int idSacado, 
            decimal percentagemDeRebateMateriais,
            decimal percentagemDeRebateServicos)
        {
            // The rebate percentages come from the caller, not the origin, and are applied even
            // when zero; services of 500.00 at 3% give 15.00.
            var valorRebateMateriais = decimal.Round(ordemDeServico.ValorDasPecas * (percentagemDeRebateMateriais / 100), 2);
            var valorRebateServicos = decimal.Round(ordemDeServico.ValorDosServicos * (percentagemDeRebateServicos / 100), 2);
            
            // Description and IdOrigem take the OS number from the budget, while commitment,
            // department, unit and plate come from the service order, and the client comes from
            // the origin.
            return new FaturavelDTO
            {
                DataDeVencimento = DateTime.Today,
                Descricao = $"Rebate sobre a OS {orcamento.NumeroDaOS}",
                IdCliente = origem.IdCliente,
                IdEmpresa = 1,
                IdOrigem = orcamento.NumeroDaOS,
                Origem = "Rebate",
                Situacao = "Aguardando encaminhamento",
                IdSacado = idSacado,
                NumeroDaNotaDeEmpenho = ordemDeServico.NumeroDaNotaDeEmpenho,
                NumeroDaDotacao = ordemDeServico.NumeroDaDotacao,
                ValorMateriais = valorRebateMateriais,
                ValorServicos = valorRebateServicos,
                ValorTotal = valorRebateMateriais + valorRebateServicos,
                NomeDoDepartamento = ordemDeServico.NomeDepartamento,
                NomeDaUnidade = ordemDeServico.NomeUnidade,
                NomeDoCentroDeCustos = ordemDeServico.NomeCentroDeCusto,
                PlacaOuIdentificacao = ordemDeServico.PlacaOuIdentificacao,
                DataDeCriacao = ordemDeServico.DataDeFaturamento.Date
            };
        }
    }
}
