/*
 * Computes a service invoice's totals and taxes in place on the NotaFiscalDeServicos passed in.
 * CalculaValorTotalBruto must run first, because the other two methods read ValorTotalBruto.
 * CalculaBaseDasRetencoes should come before CalculaNota, which turns each tax's withholding base
 * into the withheld amount. CalculaNota also maintains the TOTAL tax row, the net value and, when
 * there is a single revenue entry, that entry's value.
 */
using Domain.entity;
using System;
using System.Linq;

namespace Domain.service
{
    public class NotaFiscalDeServicosCalculator
    {
        public void CalculaValorTotalBruto(NotaFiscalDeServicos nota)
        {
            nota.ValorTotalBruto = decimal.Zero;
            foreach (var item in nota.Itens)
            {
                // Items marked Removed do not count towards the gross total.
                if (item.State != Infra.Type.State.Removed)
                {
                    nota.ValorTotalBruto += item.Valor;
                }
            }
        }

        public void CalculaBaseDasRetencoes(NotaFiscalDeServicos nota, decimal valorMinimoRetencaoPisCofinsCsll)
        {
            foreach (var imposto in nota.Impostos)
            {
                if (nota.ClientePessoaJuridica == false)
                {
                    imposto.BaseDeCalculoDaRetencao = decimal.Zero;
                    continue;
                }

                if (nota.IdNaturezaTributacaoMunicipal == 3)
                {
                    // Operação fora do município
                    imposto.BaseDeCalculoDaRetencao = decimal.Zero;
                    continue;
                }

                // The ISS base is the gross less deductions and unconditional discount. When
                // BaseDeCalculoPersonalizada is true, every non-ISS base keeps its current value.
                if (imposto.NomeDoImposto == "ISS")
                {
                    imposto.BaseDeCalculoDaRetencao = nota.ValorTotalBruto - nota.ValorDeducoes - nota.ValorDescontoIncondicionado;
                }
                else if (nota.BaseDeCalculoPersonalizada == false)
                {
                    if (imposto.NomeDoImposto == "PIS")
                    {
                        // The minimum is exclusive: with a minimum of 5000.00, a gross of exactly
                        // 5000.00 gives a zero base, while 5000.01 gives the full gross.
                        imposto.BaseDeCalculoDaRetencao = (nota.ValorTotalBruto > valorMinimoRetencaoPisCofinsCsll) ? nota.ValorTotalBruto : decimal.Zero;
                    }
                    else if (imposto.NomeDoImposto == "COFINS")
                    {
                        imposto.BaseDeCalculoDaRetencao = (nota.ValorTotalBruto > valorMinimoRetencaoPisCofinsCsll) ? nota.ValorTotalBruto : decimal.Zero;
                    }
                    else if (imposto.NomeDoImposto == "CSLL")
                    {
                        imposto.BaseDeCalculoDaRetencao = (nota.ValorTotalBruto > valorMinimoRetencaoPisCofinsCsll) ? nota.ValorTotalBruto : decimal.Zero;
                    }
                    else
                    {
                        // Any other tax name, including a TOTAL row, gets the full gross.
                        imposto.BaseDeCalculoDaRetencao = nota.ValorTotalBruto;
                    }
                }
            }
        }

        public void CalculaNota(NotaFiscalDeServicos nota)
        {
            foreach (var imposto in nota.Impostos)
            {
                if(nota.IdNaturezaTributacaoMunicipal == 3)
                {
                    // Operação feita fora do município
                    // Zera os valores dos impostos
                    imposto.ValorRetido = decimal.Zero;
                    imposto.BaseDeCalculoDoImposto = decimal.Zero;
                    imposto.BaseDeCalculoDaRetencao = decimal.Zero;
                    imposto.ValorDevido = decimal.Zero;
                    imposto.ValorFormacaoDePreco = decimal.Zero;
                }
                else
                {
                    // Withholding is rounded to two places with banker's rounding and set to zero
                    // when below the tax's own minimum. A 1000.00 base at 1.5% gives 15.00, which
                    // is kept with a minimum of 10.00 and zeroed with a minimum of 20.00.
                    imposto.ValorRetido = Math.Round(imposto.BaseDeCalculoDaRetencao * imposto.PercentagemRetencao / 100, 2);
                    if (imposto.ValorRetido < imposto.ValorMinimoRetencao)
                    {
                        imposto.ValorRetido = decimal.Zero;
                    }

                    imposto.BaseDeCalculoDoImposto = imposto.NomeDoImposto == "ISS" ? nota.ValorTotalBruto - nota.ValorDeducoes - nota.ValorDescontoIncondicionado : nota.ValorTotalBruto;

                    imposto.ValorDevido = Math.Round(imposto.BaseDeCalculoDoImposto * imposto.Aliquota / 100, 2);
                    imposto.ValorFormacaoDePreco = Math.Round(imposto.BaseDeCalculoDoImposto * imposto.AliquotaFormacaoDePreco / 100, 2);
                }
            }

            // The first IsTotal row is reused, or created if absent. Its withheld amount sums only
            // non-total, non-removed taxes.
            var totalizador = nota.Impostos.Where(imposto => imposto.IsTotal).FirstOrDefault();
            if (totalizador == null)
            {
                totalizador = new ImpostoSobreNotaFiscal { NomeDoImposto = "TOTAL", IsTotal = true };
                nota.Impostos.Add(totalizador);
            }
            totalizador.ValorRetido = nota.Impostos.Where(imposto => !imposto.IsTotal && imposto.State != Infra.Type.State.Removed)
                .Select(imposto => imposto.ValorRetido)
                .Sum();

            nota.ValorImpostosRetidos = totalizador.ValorRetido;
            // Example: a gross of 10000.00 less 465.00 withheld and a 100.00 unconditional
            // discount gives a net of 9435.00.
            nota.ValorTotalLiquido = nota.ValorTotalBruto - nota.ValorImpostosRetidos - nota.ValorDescontoIncondicionado - nota.ValorDescontoCondicionado;

            // Only when there is exactly one revenue entry is its value set, to net plus
            // withholdings (9535.00 in the example above). With none or several, the entries are
            // left unchanged.
            if(nota.Receitas.Count == 1)
            {
                nota.Receitas.First().Valor = nota.ValorTotalLiquido + nota.ValorImpostosRetidos;
            }
        }
    }
}
