/*
 * Builds the pieces of a service invoice from billable DTOs: line items, revenue entries, tax
 * records, the services description text and the verification URL. The factory has no fields, so
 * its methods share no state and can be called in any order. The template-based description first
 * checks the selected billables against the placeholders found in the model text. It then does
 * literal string replacements to produce the final text.
 */
using DataTransfer.DTO;
using Domain.entity;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Domain.factory
{
    public class NotaFiscalDeServicosFactory
    {
        /// <summary>
        /// Maps one billable to an invoice line. An id of zero is stored as null, so an unset
        /// service or contract leaves no reference. Valor takes the adjusted total, not ValorTotal.
        /// </summary>
        public ItemDeNotaFiscalDeServicosEntity CriaItem(FaturavelDTO faturavel)
        {
            return new ItemDeNotaFiscalDeServicosEntity
            {
                IdServico = faturavel.IdServico == 0 ? null : (int?)faturavel.IdServico,
                Valor = faturavel.ValorTotalAjustado,
                Quantidade = faturavel.Quantidade,
                UnidadeDeMedida = faturavel.UnidadeDeMedida,
                ValorUnitario = faturavel.ValorUnitario,
                IdFaturavel = faturavel.Id,
                IdContrato = faturavel.IdContrato == 0 ? null : (int?)faturavel.IdContrato,
                Descricao = faturavel.Descricao
            };
        }

        /// <summary>
        /// Reimbursement line worth the supplier invoices minus retentions, e.g. 1000.00 - 150.00 =
        /// 850.00. Quantity, unit and unit price are left unset, so the list overload of
        /// CriaDiscriminacaoDosServicos prints only the description unless Quantidade ends up
        /// positive.
        /// </summary>
        public ItemDeNotaFiscalDeServicosEntity CriaItemDeReembolso(FaturavelDTO faturavel)
        {
            return new ItemDeNotaFiscalDeServicosEntity
            {
                IdServico = faturavel.IdServico == 0 ? null : (int?)faturavel.IdServico,
                Valor = faturavel.ValorNFsFornecedores - faturavel.ValorRetencoes,
                IdFaturavel = faturavel.Id,
                IdContrato = faturavel.IdContrato == 0 ? null : (int?)faturavel.IdContrato,
                Descricao = faturavel.Descricao
            };
        }

        /// <summary>
        /// Fee line with no service, billable or contract id. Its base is the sum of ValorTotal
        /// across all billables, and an empty sequence gives a fee of 0. Example: totals 1000.00 +
        /// 500.00 = 1500.00 at a rate of 5 give 75.00.
        /// </summary>
        public ItemDeNotaFiscalDeServicosEntity CriaItemDaTaxaDeAdministracao(ClienteFornecedorDTO cliente, IEnumerable<FaturavelDTO> faturaveis)
        {
            var valorTotalParaAplicarATaxa = faturaveis.Sum(f => f.ValorTotal);
            // Dividing by 100M keeps the math in decimal. Math.Round with no mode rounds midpoints
            // to even, so 30.8625 becomes 30.86 and 0.125 becomes 0.12.
            var valorDaTaxa = Math.Round(valorTotalParaAplicarATaxa * (cliente.TaxaDeAdministracao / 100M), 2);
            return new ItemDeNotaFiscalDeServicosEntity
            {
                Valor = valorDaTaxa,
                Descricao = "Taxa de administração"
            };
        }

        /// <summary>
        /// A null account gives IdContaContabil 0 and an empty name, while a null business unit
        /// gives a null id. Labels read "reduced code - name" for the account and "id - name" for
        /// the unit.
        /// </summary>
        public NotaFiscalDeServicos.Receita CriaReceita(FaturavelDTO faturavel, ContaContabilDTO contaContabil, UnidadeDeNegocioDTO unidadeDeNegocio)
        {
            return new NotaFiscalDeServicos.Receita
            {
                IdContaContabil = contaContabil?.Id ?? 0,
                NomeDaContaContabil = contaContabil == null ? string.Empty : $"{contaContabil.CodigoReduzido} - {contaContabil.Nome}",
                IdUnidadeDeNegocio = unidadeDeNegocio?.Id,
                NomeDaUnidadeDeNegocio = unidadeDeNegocio == null ? string.Empty : $"{unidadeDeNegocio.Id} - {unidadeDeNegocio.Nome}",
                IdContrato = faturavel.IdContrato == 0 ? null : (int?)faturavel.IdContrato,
                NumeroDoContrato = faturavel.NumeroDoContrato,
                Valor = faturavel.ValorTotalAjustado
            };
        }

        /// <summary>
        /// Copies the tax settings onto a per-invoice record and tags it with the fixed note type
        /// "Serviços".
        /// </summary>
        public ImpostoSobreNotaFiscal CriaImposto(Imposto imposto)
        {
            return new ImpostoSobreNotaFiscal
            {
                TipoDeNota = "Serviços",
                IdImposto = imposto.Id,
                NomeDoImposto = imposto.Nome,
                Aliquota = imposto.Aliquota,
                PercentagemRetencao = imposto.Retencao,
                ValorMinimoRetencao = imposto.ValorMinimoRetencao,
                AliquotaFormacaoDePreco = imposto.AliquotaFormacaoDePreco
            };
        }

        /// <summary>
        /// Writes one line per item. Items with a positive Quantidade are prefixed with quantity
        /// and unit, and "0.##" drops trailing zeros, so 3 hours becomes "3 h Descricao". A null
        /// unit leaves two spaces between the quantity and the description.
        /// </summary>
        public string CriaDiscriminacaoDosServicos(IEnumerable<ItemDeNotaFiscalDeServicosEntity> itens)
        {
            if (itens == null)
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            foreach (var item in itens)
            {
                if (item.Quantidade > 0)
                {
                    var quantidade = item.Quantidade.ToString("0.##");
                    var unidade = item.UnidadeDeMedida ?? string.Empty;
                    builder.Append(quantidade + " " + unidade + " ");
                }
                builder.AppendLine(item.Descricao);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Fills the model text with totals and identifiers from the billables. Each placeholder
        /// present in the text is checked first and throws with a readable message on the first
        /// rule broken; placeholders that are absent add no rule.
        /// </summary>
        public string CriaDiscriminacaoDosServicos(NotaFiscalDeServicos nota, ClienteFornecedorDTO cliente, IEnumerable<FaturavelDTO> faturaveis, ModeloDeDocumentoDTO modelo)
        {
            if (faturaveis == null || !faturaveis.Any())
            {
                throw new Exception("Nenhum serviço a faturar selecionado!");
            }

            // Either fee placeholder needs a nonzero client rate, so the text never shows a zero
            // fee by accident.
            if (modelo.Texto.Contains("[Percentagem Taxa De Administracao]") || modelo.Texto.Contains("[Valor Taxa De Administracao]"))
            {
                if (cliente.TaxaDeAdministracao == 0)
                {
                    throw new Exception($"O modelo {modelo.Nome} requer que a taxa de administração seja previamente informada no cadastro do cliente!");
                }
            }

            // Every billable needs a department, and all must share one, because the replacement
            // below takes the name from First() alone. The unit and cost-centre checks that follow
            // work the same way.
            if (modelo.Texto.Contains("[Nome do Departamento]"))
            {
                if (faturaveis.Where(f => string.IsNullOrEmpty(f.NomeDoDepartamento)).Any())
                {
                    throw new Exception($"Para utilização do modelo {modelo.Nome} selecione apenas serviços a faturar relacionados a departamentos!");
                }
                if (faturaveis.Select(f => f.NomeDoDepartamento).Distinct().Count() > 1)
                {
                    throw new Exception($"Para utilização do modelo {modelo.Nome} selecione serviços a faturar de apenas um departamento!");
                }
            }

            if (modelo.Texto.Contains("[Nome da Unidade]"))
            {
                if (faturaveis.Where(f => string.IsNullOrEmpty(f.NomeDaUnidade)).Any())
                {
                    throw new Exception($"Para utilização do modelo {modelo.Nome} selecione apenas serviços a faturar relacionados a unidades!");
                }
                if (faturaveis.Select(f => f.NomeDaUnidade).Distinct().Count() > 1)
                {
                    throw new Exception($"Para utilização do modelo {modelo.Nome} selecione serviços a faturar de apenas uma unidade!");
                }
            }

            if (modelo.Texto.Contains("[Nome do Centro de Custos]"))
            {
                if (faturaveis.Where(f => string.IsNullOrEmpty(f.NomeDoCentroDeCustos)).Any())
                {
                    throw new Exception($"Para utilização do modelo {modelo.Nome} selecione apenas serviços a faturar relacionados a centros de custos!");
                }
                if (faturaveis.Select(f => f.NomeDoCentroDeCustos).Distinct().Count() > 1)
                {
                    throw new Exception($"Para utilização do modelo {modelo.Nome} selecione serviços a faturar de apenas um centro de custos!");
                }
            }

            // Distinct origin ids, converted to text and passed to FromList with " / ", for the
            // service-order placeholder.
            var ordensDeServicos = faturaveis.Select(f => f.IdOrigem.ToString()).Distinct().ToList().FromList(" / ");

            // Billables with no plate or identification are skipped before the distinct values are
            // passed to FromList.
            var placasDosVeiculos = faturaveis.Where(f => !string.IsNullOrEmpty(f.PlacaOuIdentificacao)).Select(f => f.PlacaOuIdentificacao).Distinct().ToList().FromList(", ");

            var numerosDasDotacoesOrcamentarias = string.Empty;
            // Computed only when the placeholder is present; otherwise the value stays empty.
            // Every billable must carry an allocation number. The commitment-note block below
            // follows the same pattern.
            if (modelo.Texto.Contains("[Números das Dotações Orçamentárias]"))
            {
                if (faturaveis.Where(f => string.IsNullOrEmpty(f.NumeroDaDotacao)).Any())
                {
                    throw new Exception($"Para utilização do modelo {modelo.Nome} selecione apenas serviços a faturar que possuam o número da respectiva dotação orçamentária!");
                }
                numerosDasDotacoesOrcamentarias = faturaveis.Select(f => f.NumeroDaDotacao).Distinct().ToList().FromList(" / ");
            }

            var numerosDasNotasDeEmpenho = string.Empty;
            if (modelo.Texto.Contains("[Números das Notas de Empenho]"))
            {
                if (faturaveis.Where(f => string.IsNullOrEmpty(f.NumeroDaNotaDeEmpenho)).Any())
                {
                    throw new Exception($"Para utilização do modelo {modelo.Nome} selecione apenas serviços a faturar que possuam o número da respectiva nota de empenho!");
                }
                numerosDasNotasDeEmpenho = faturaveis.Select(f => f.NumeroDaNotaDeEmpenho).Distinct().ToList().FromList(" / ");
            }

            // The fee here is based on materials plus services, with null values skipped, not on
            // ValorTotal as in CriaItemDaTaxaDeAdministracao. Example: 200.00 + 800.00 = 1000.00
            // at a rate of 10 gives 100.00.
            var valorTotal = faturaveis.Select(f => f.ValorTotal).Sum();
            var valorTotalDasPecas = faturaveis.Where(f => f.ValorMateriais.HasValue).Select(f => f.ValorMateriais.Value).Sum();
            var valorTotalDosServicos = faturaveis.Where(f => f.ValorServicos.HasValue).Select(f => f.ValorServicos.Value).Sum();
            var valorBaseDaTaxa = valorTotalDasPecas + valorTotalDosServicos;
            // The vehicle count sums Quantidade only over billables whose Origem is exactly "Taxa
            // de administração".
            var numeroDeVeiculos = faturaveis.Where(f => f.Origem == "Taxa de administração").Select(f => f.Quantidade).Sum();
            var valorTaxaDeAdministracao = Math.Round(valorBaseDaTaxa * (cliente.TaxaDeAdministracao / 100M), 2);

            // Newlines are normalised first. Each Replace is ordinal and case-sensitive, so a
            // placeholder spelled differently stays in the text. Number formats use the current
            // culture's separators.
            return modelo.Texto.Replace("\n", Environment.NewLine)
                    .Replace("[Nome do Sacado]", nota.NomeDoCliente)
                    .Replace("[Valor Total]", valorTotal.ToString("#,##0.00"))
                    .Replace("[Valor Total das Peças]", valorTotalDasPecas.ToString("#,##0.00"))
                    .Replace("[Valor Total dos Servicos]", valorTotalDosServicos.ToString("#,##0.00"))
                    .Replace("[Valor Total dos Servicos]", nota.NomeDoCliente)
                    .Replace("[Percentagem Taxa De Administracao]", cliente.TaxaDeAdministracao.ToString("##0.00"))
                    .Replace("[Valor Taxa De Administracao]", valorTaxaDeAdministracao.ToString("#,##0.00"))
                    .Replace("[Nome do Departamento]", faturaveis.First().NomeDoDepartamento)
                    .Replace("[Nome da Unidade]", faturaveis.First().NomeDaUnidade)
                    .Replace("[Nome do Centro de Custos]", faturaveis.First().NomeDoCentroDeCustos)
                    .Replace("[Números das Ordens de Serviços]", ordensDeServicos)
                    .Replace("[Números das Dotações Orçamentárias]", numerosDasDotacoesOrcamentarias)
                    .Replace("[Números das Notas de Empenho]", numerosDasNotasDeEmpenho)
                    .Replace("[Número de Veículos]", numeroDeVeiculos.ToString("#,##0"))
                    .Replace("[Placas dos Veículos]", placasDosVeiculos);
        }

        /// <summary>
        /// Throws if the base address is blank. The other arguments are inserted verbatim, giving
        /// "base?doc=X&amp;num=N&amp;cod=Y".
        /// </summary>
        public string MontaUrl(string urlBase, string cnpjDoEmitente, int numeroDaNota, string codigoDeVerificacao)
        {
            if (string.IsNullOrWhiteSpace(urlBase))
            {
                throw new Exception("Endereço de validação da nota fiscal de serviços não parametrizado!");
            }

            return $"{urlBase}?doc={cnpjDoEmitente}&num={numeroDaNota}&cod={codigoDeVerificacao}";
        }
    }
}
