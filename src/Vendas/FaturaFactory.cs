/*
 * Builds service invoice DTOs from either a set of debit notes or a single service invoice note.
 * Each overload fills the header from its source and adds one item per source document. Each item
 * has quantity 1, and its price, gross, net and retention base all equal that document's value.
 * Each overload then adds a single duplicata for the full amount and returns a new DTO with fresh
 * binding lists.
 */
using DataTransfer.DTO;
using Domain.entity;
using Domain.Servicos;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Domain.Vendas
{
    public class FaturaFactory
    {
        public FaturaDTO Cria(IEnumerable<NotaDeDebitoBO> notasDeDebito)
        {
            // Header fields come from the first note via First(), which throws on an empty
            // sequence; the sequence is enumerated again for each First() call and for the loop.
            var ret = new FaturaDTO
            {
                TipoDeFatura = "Servicos",
                DataDeEmissao = DateTime.Today,
                IdEmpresa = notasDeDebito.First().IdEmpresa,
                IdCliente = notasDeDebito.First().IdCliente,
                NomeDaEmpresa = notasDeDebito.First().Empresa.RazaoSocial,
                NomeDoCliente = notasDeDebito.First().Cliente.Nome,
                Itens = new BindingList<FaturaDTO.Item>(),
                Descontos = new BindingList<FaturaDTO.Desconto>(),
                Duplicatas = new BindingList<FaturaDTO.Duplicata>()
            };

            var itens = new List<FaturaDTO.Item>();
            foreach (var nota in notasDeDebito)
            {
                var notaNumero = nota.Id.ToString();

                // Every description uses the client name of the first note, not of the current
                // one, with the current note's Id as its number.
                FaturaDTO.Item item = new()
                {
                    Especificacao = "NOTA DE DÉBITO " + notaNumero + " - " + notasDeDebito.First().Cliente.Nome,
                    IdOrigem = nota.Id,
                    PrecoUnitario = nota.ValorTotal,
                    Quantidade = 1,
                    TipoDeOrigem = "NOTA DE DÉBITO",
                    ValorBruto = nota.ValorTotal,
                    ValorLiquido = nota.ValorTotal,
                    ValorDaBaseDeCalculoDasRetencoes = nota.ValorTotal
                };

                itens.Add(item);
            }
            ret.AdicionaItens(itens);
            // Totals are summed from ret.Itens after AdicionaItens, so they count whatever that
            // call placed there; if it adds notes of 100 and 50, both sums are 150.
            ret.ValorTotalBruto = ret.Itens.Sum(i => i.ValorBruto);
            ret.ValorTotalLiquido = ret.Itens.Sum(i => i.ValorLiquido);

            // One installment, numbered 1/1 and due today, carries the whole net total.
            FaturaDTO.Duplicata duplicata = new()
            {
                DataVencimento = DateTime.Today,
                NumeroParcela = "1/1",
                Valor = ret.ValorTotalLiquido
            };
            ret.Duplicatas.Add(duplicata);

            return ret;
        }

        public FaturaDTO Cria(NotaFiscalDeServicos nota)
        {
            // Gross and net totals both take the note's net value; Receitas.First() throws when
            // the note has no receitas.
            var ret = new FaturaDTO
            {
                DataDeEmissao = nota.DataDeEmissao,
                IdCliente = nota.IdCliente,
                IdEmpresa = nota.IdEmpresa,
                IdAnoAgricola = nota.IdAnoAgricola,
                IdUnidadeDeNegocio = nota.Receitas.First().IdUnidadeDeNegocio,
                TipoDeFatura = "Servicos",
                ValorTotalBruto = nota.ValorTotalLiquido,
                ValorTotalLiquido = nota.ValorTotalLiquido,
                Itens = new BindingList<FaturaDTO.Item>(),
                Descontos = new BindingList<FaturaDTO.Desconto>(),
                Duplicatas = new BindingList<FaturaDTO.Duplicata>()
            };

            // The "#,000" format pads to at least three digits with group separators, so 7 gives
            // 007 and 12345 gives 12,345 in a culture that groups with commas.
            var notaNumero = nota.NumeroDaNota.ToString("#,000");

            FaturaDTO.Item item = new()
            {
                Especificacao = "NOTA FISCAL DE SERVIÇOS " + notaNumero + " - " + nota.NomeDoCliente,
                IdOrigem = nota.Id,
                PrecoUnitario = nota.ValorTotalLiquido,
                Quantidade = 1,
                TipoDeOrigem = "NOTA FISCAL DE SERVIÇOS",
                ValorBruto = nota.ValorTotalLiquido,
                ValorLiquido = nota.ValorTotalLiquido,
                ValorDaBaseDeCalculoDasRetencoes = nota.ValorTotalLiquido
            };
            ret.Itens.Add(item);

            FaturaDTO.Duplicata duplicata = new()
            {
                DataVencimento = nota.DataDeVencimento.Value,
                NumeroDocumento = "NF " + nota.NumeroDaNota.ToString("###,##0"),
                NumeroParcela = "",
                Valor = nota.ValorTotalLiquido
            };
            ret.Duplicatas.Add(duplicata);

            return ret;
        }
    }
}
