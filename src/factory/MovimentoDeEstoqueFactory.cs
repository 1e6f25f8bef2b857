/*
 * Builds stock movement records for five kinds of event: a load between locations, processing raw
 * material into products, a withdrawal against a material requisition, a return against that
 * requisition, and a feed consumption. Each Cria overload only assembles and returns records and
 * stores nothing. Outgoing movements are valued at the balance's average cost, except that taking
 * the whole balance carries its exact value so no rounding residue is left behind. Incoming
 * movements take their value from the related outgoing ones, or from a guideline price for loads
 * coming from a field.
 */
using DataTransfer.DTO;
using Domain.Estoques;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.factory
{
    public class MovimentoDeEstoqueFactory
    {
        /// <summary>
        /// Emits a SAIDA at the origin and an ENTRADA at the destination, each only when its
        /// location is set and its final net weight is positive, so the list holds zero, one or two
        /// items. The SAIDA must be built first, because the non-field ENTRADA reads its value from
        /// it.
        /// </summary>
        public List<MovimentoDeEstoqueDTO> Cria(Domain.entity.Romaneio romaneio, ItemDeEstoqueBO itemDeEstoque, SaldoDeEstoqueDTO saldoDeEstoque)
        {
            var movimentos = new List<MovimentoDeEstoqueDTO>();

            if (romaneio.IdLocalOrigem != null && romaneio.PesoLiquidoFinalOrigem > 0)
            {
                // DeduzirDescontos chooses the final net weight after discounts over the plain net
                // weight, although the guard above always tests the final weight.
                int peso = itemDeEstoque.DeduzirDescontos ? romaneio.PesoLiquidoFinalOrigem : romaneio.PesoLiquidoOrigem;
                // Worked example: with a balance of 1000 kg worth 2500.00, shipping exactly 1000
                // takes 2500.00 as it stands, while shipping 400 gives 400 × 2.5 = 1000.00. The
                // match must be exact, so shipping more than the balance still uses the average
                // cost.
                decimal valor = peso == saldoDeEstoque.Quantidade ? saldoDeEstoque.Valor : Decimal.Round(peso * saldoDeEstoque.CustoMedio, 2);
                // The zero check avoids a division by zero when the chosen weight is zero even
                // though the final weight was positive. The cost keeps four decimals, and the
                // value keeps two.
                decimal custoMedio = peso > 0 ? Decimal.Round(valor / peso, 4) : Decimal.Zero;

                var mov = new MovimentoDeEstoqueDTO
                {
                    IdItem = romaneio.IdItemDeEstoque,
                    IdLocal = romaneio.IdLocalOrigem.Value,
                    IdUsuario = romaneio.IdUsuario,
                    DataEHora = romaneio.DataEHora,
                    Natureza = "SAIDA",
                    NumeroDocumento = "NF " + romaneio.NumeroNotaFiscalOrigem,
                    DataReferencia = romaneio.DataDaSaida.Date,
                    Quantidade = peso,
                    NumeroDeVolumes = 1,
                    NumeroDoLote = romaneio.NumeroDoLote,
                    Origem = "Romaneio",
                    IdOrigem = romaneio.Id,
                    IdUnidadeDeVolume = itemDeEstoque.IdUnidade,
                    IdUnidadeDeMedida = itemDeEstoque.IdUnidade,
                    Valor = valor,
                    CustoMedio = custoMedio,
                    Historico = string.Format("EMBARQUE DE {0} Kg DE {1} DE {2} PARA {3} {4} (CUSTO R$ {5:#,##0.00##}/Kg)",
                                               romaneio.PesoLiquidoFinalOrigem,
                                               romaneio.NomeDoItemDeEstoque,
                                               romaneio.CaptionDoLocalDeOrigem,
                                               romaneio.NomeDoCliente,
                                               romaneio.NomeDoLocalDeDestino,
                                               custoMedio).Truncate(150),
                    Multiplo = 1
                };

                movimentos.Add(mov);
            }

            if (romaneio.IdLocalDestino != null && romaneio.PesoLiquidoFinalDestino > 0)
            {
                // The same weight choice as on the origin side, applied to the destination
                // weights.
                var peso = itemDeEstoque.DeduzirDescontos ? romaneio.PesoLiquidoFinalDestino : romaneio.PesoLiquidoDestino;
                // Loads from a field are valued at the guideline price. Other loads carry the
                // shipped value over unchanged, so any weight difference changes only the per-kg
                // cost; with no origin SAIDA nothing was shipped, so the value is zero.
                var valor = romaneio.TipoDeOrigem == "LAVOURA" ? Decimal.Round(peso * romaneio.PrecoDePauta, 2) : movimentos.Select(m => m.Valor).FirstOrDefault();
                // Worked example: 1000.00 shipped and 390 kg received gives 1000.00 / 390 = 2.5641
                // per kg, so a weight loss raises the unit cost.
                var custoMedio = peso > 0 ? Decimal.Round(valor / peso, 4) : Decimal.Zero;

                var mov = new MovimentoDeEstoqueDTO
                {
                    IdItem = romaneio.IdItemDeEstoque,
                    IdLocal = romaneio.IdLocalDestino.Value,
                    IdUsuario = romaneio.IdUsuario,
                    DataEHora = romaneio.DataEHora,
                    Natureza = "ENTRADA",
                    NumeroDocumento = !string.IsNullOrEmpty(romaneio.NumeroNotaFiscalDestino) ? "NF " + romaneio.NumeroNotaFiscalDestino : string.Format("Romaneio {0}", romaneio.Id),
                    DataReferencia = new DateTime(romaneio.DataDaEntrada.Year, romaneio.DataDaEntrada.Month, romaneio.DataDaEntrada.Day),
                    Quantidade = peso,
                    NumeroDeVolumes = 1,
                    NumeroDoLote = romaneio.NumeroDoLote,
                    Origem = "Romaneio",
                    IdOrigem = romaneio.Id,
                    IdUnidadeDeVolume = itemDeEstoque.IdUnidade,
                    IdUnidadeDeMedida = itemDeEstoque.IdUnidade,
                    Valor = valor,
                    CustoMedio = custoMedio,
                    Historico = string.Format("RECEPÇÃO DE {0} Kg DE {1} DE {2} PARA {3} {4} (CUSTO R$ {5:#,##0.00##}/Kg)",
                                               romaneio.PesoLiquidoFinalDestino,
                                               romaneio.NomeDoItemDeEstoque,
                                               romaneio.CaptionDoLocalDeOrigem,
                                               romaneio.NomeDoCliente,
                                               romaneio.NomeDoLocalDeDestino,
                                               custoMedio).Truncate(150)
                };

                movimentos.Add(mov);
            }

            return movimentos;
        }


        /// <summary>
        /// Returns the raw material's SAIDA first, then one ENTRADA per product. The variable
        /// entrada holds that SAIDA, and each saida holds a product ENTRADA. The raw material's
        /// value is shared out among the products in proportion to their quantity in basic units,
        /// and the rounding residue goes to the last record.
        /// </summary>
        public List<MovimentoDeEstoqueDTO> Cria(BeneficiamentoDTO beneficiamento, SaldoDeEstoqueDTO saldo, int idUsuario)
        {
            var movimentos = new List<MovimentoDeEstoqueDTO>();

            var entrada = new MovimentoDeEstoqueDTO
            {
                CustoMedio = saldo == null ? 0 : saldo.CustoMedio,
                DataEHora = DateTime.Now,
                DataReferencia = beneficiamento.Data,
                Historico = $"BENEFICIAMENTO DE {beneficiamento.QuantidadeDeMateriaPrima:#,##0.00} {beneficiamento.MateriaPrima.Unidade.Abreviatura} DE {beneficiamento.MateriaPrima.Nome}, ORIGEM {beneficiamento.LocalDeArmazenagemDaMateriaPrima.Nome}",
                IdItem = beneficiamento.IdMateriaPrima,
                IdLocal = beneficiamento.IdLocalDeArmazenagemDaMateriaPrima,
                IdOrigem = beneficiamento.Id,
                IdUnidadeDeMedida = beneficiamento.MateriaPrima.IdUnidade,
                IdUnidadeDeVolume = beneficiamento.MateriaPrima.IdUnidade,
                IdUsuario = idUsuario,
                Multiplo = 1,
                Natureza = "SAIDA",
                NumeroDeVolumes = beneficiamento.QuantidadeDeMateriaPrima,
                NumeroDoLote = beneficiamento.NumeroDoLoteDeMateriaPrima,
                Origem = "Beneficiamento",
                Quantidade = beneficiamento.QuantidadeDeMateriaPrima
            };

            // Consuming exactly the balance quantity takes its whole value. Otherwise the value is
            // quantity × average cost, for example 40 × 2.5 = 100.00.
            entrada.Valor = saldo != null && entrada.Quantidade == saldo.Quantidade ? saldo.Valor : Decimal.Round(beneficiamento.QuantidadeDeMateriaPrima * entrada.CustoMedio, 2);

            movimentos.Add(entrada);

            // Weighting by basic units lets products kept in different units share the value
            // comparably.
            decimal total = beneficiamento.Produtos.Sum(p => p.QuantidadeEmUnidadesBasicas);

            foreach (var produto in beneficiamento.Produtos)
            {
                var saida = new MovimentoDeEstoqueDTO
                {
                    DataEHora = entrada.DataEHora,
                    DataReferencia = beneficiamento.Data,
                    Historico = entrada.Historico,
                    IdItem = produto.IdItemDeEstoque,
                    IdLocal = produto.IdLocalDeArmazenagem,
                    IdOrigem = beneficiamento.Id,
                    IdUnidadeDeMedida = produto.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = produto.ItemDeEstoque.IdUnidade,
                    IdUsuario = idUsuario,
                    Multiplo = 1,
                    Natureza = "ENTRADA",
                    NumeroDeVolumes = produto.Quantidade,
                    NumeroDoLote = produto.NumeroDoLote,
                    Origem = "Beneficiamento",
                    Quantidade = produto.Quantidade,
                    Valor = total == 0 ? 0 : Decimal.Round(produto.QuantidadeEmUnidadesBasicas / total * entrada.Valor, 2),
                };

                // The unit cost is taken per product.Quantidade in the product's own unit, not per
                // basic unit.
                saida.CustoMedio = saida.Quantidade == 0 ? 0 : Decimal.Round(saida.Valor / saida.Quantidade, 4);

                movimentos.Add(saida);
            }

            var valorTotalDaEntrada = movimentos.Where(m => m.Natureza == "ENTRADA").Select(m => m.Valor).Sum();
            // Rounding can leave the sum short of the raw value. For example, three equal shares
            // of 100.00 round to 33.33 each, totalling 99.99, so the last product is lifted to
            // 33.34.
            var diferenca = entrada.Valor - valorTotalDaEntrada;

            if (diferenca != 0)
                movimentos.Last().Valor += diferenca;

            return movimentos;
        }

        /// <summary>
        /// Emits one SAIDA per withdrawn line at the given location. ToDictionary throws on
        /// duplicate item Ids in either input. An item missing from itensDeEstoque throws, while a
        /// missing balance falls back to a new, empty SaldoDeEstoqueDTO.
        /// </summary>
        public List<MovimentoDeEstoqueDTO> Cria(RetiradaDeMaterialDTO retirada, int idLocalDeArmazenagem, IEnumerable<ItemDeEstoqueDTO> itensDeEstoque, IEnumerable<SaldoDeEstoqueDTO> saldosDeEstoque, int idUsuario)
        {
            var movimentos = new List<MovimentoDeEstoqueDTO>();

            var itens = itensDeEstoque.ToDictionary(i => i.Id);

            var saldos = saldosDeEstoque.ToDictionary(s => s.IdItem);

            foreach (var itemRetirado in retirada.Movimentos)
            {
                if (!itens.ContainsKey(itemRetirado.IdItem))
                    throw new Exception($"Material {itemRetirado.NomeDoItem} não encontrado!");

                ItemDeEstoqueDTO itemDeEstoque = itens[itemRetirado.IdItem];

                var saldoDeEstoque = saldos.ContainsKey(itemRetirado.IdItem) ? saldos[itemRetirado.IdItem] : new SaldoDeEstoqueDTO();

                var mov = new MovimentoDeEstoqueDTO
                {
                    CustoMedio = saldoDeEstoque.CustoMedio,
                    DataEHora = DateTime.Now,
                    DataReferencia = retirada.Data,
                    Historico = $"RETIRADA CFME REQUISIÇÃO NR. {retirada.IdRequisicaoDeMaterial}",
                    IdItem = itemRetirado.IdItem,
                    IdLocal = idLocalDeArmazenagem,
                    IdOrigem = retirada.IdRequisicaoDeMaterial,
                    IdPesagem = itemRetirado.IdPesagem,
                    IdUnidadeDeMedida = itemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = itemDeEstoque.IdUnidade,
                    IdUsuario = idUsuario,
                    Multiplo = 1,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = itemRetirado.Quantidade,
                    Origem = "RequisicaoDeMateriais",
                    Quantidade = itemRetirado.Quantidade,
                    Valor = itemRetirado.Quantidade >= saldoDeEstoque.Quantidade ? saldoDeEstoque.Valor : Decimal.Round(itemRetirado.Quantidade * saldoDeEstoque.CustoMedio, 2)
                };

                movimentos.Add(mov);
            }

            return movimentos;
        }

        /// <summary>
        /// Values each returned line at the net average cost of what the requisition moved for that
        /// item, counting SAIDAs as positive and earlier ENTRADAs, such as prior returns, as
        /// negative. The ENTRADA goes back to the requisition's location.
        /// </summary>
        public List<MovimentoDeEstoqueDTO> Cria(DevolucaoDeMaterialDTO devolucao, RequisicaoDeMaterialDTO requisicao, IEnumerable<ItemDeEstoqueDTO> itensDeEstoque, int idUsuario)
        {
            var movimentos = new List<MovimentoDeEstoqueDTO>();

            var itens = itensDeEstoque.ToDictionary(i => i.Id);

            foreach (var itemDevolvido in devolucao.Movimentos)
            {
                if (!itens.ContainsKey(itemDevolvido.IdItem))
                    throw new Exception($"Material {itemDevolvido.NomeDoItem} não encontrado!");

                ItemDeEstoqueDTO itemDeEstoque = itens[itemDevolvido.IdItem];

                var movs = requisicao.Movimentos.Where(m => m.IdItem == itemDevolvido.IdItem).ToList();

                if (!movs.Any())
                    throw new Exception($"Material {itemDeEstoque.Nome} sem movimento!");

                // Worked example: a withdrawal of 10 worth 50.00 and an earlier return of 4 worth
                // 20.00 net to 6 units and 30.00, a cost of 5, so returning 2 is valued at 10.00.
                var quantidade = movs.Sum(m => m.Natureza == "SAIDA" ? m.Quantidade : -m.Quantidade);
                var valor = movs.Sum(m => m.Natureza == "SAIDA" ? m.Valor : -m.Valor);

                // A net quantity of zero or less means everything was already returned, and it
                // also guards the division below.
                if (quantidade <= 0)
                    throw new Exception($"Devolução do material {itemDeEstoque.Nome} excede a quantidade retirada");

                // The unrounded cost feeds Valor, and only the stored CustoMedio is rounded to
                // four decimals.
                var custoMedio = valor / quantidade;

                var mov = new MovimentoDeEstoqueDTO
                {
                    CustoMedio = Decimal.Round(custoMedio, 4),
                    DataEHora = DateTime.Now,
                    DataReferencia = devolucao.Data,
                    Historico = $"DEVOLUÇÃO CFME REQUISIÇÃO NR. {devolucao.IdRequisicaoDeMaterial}",
                    IdItem = itemDevolvido.IdItem,
                    IdLocal = requisicao.IdLocalDeArmazenagem,
                    IdOrigem = devolucao.IdRequisicaoDeMaterial,
                    IdPesagem = itemDevolvido.IdPesagem,
                    IdUnidadeDeMedida = itemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = itemDeEstoque.IdUnidade,
                    IdUsuario = idUsuario,
                    Multiplo = 1,
                    Natureza = "ENTRADA",
                    NumeroDeVolumes = itemDevolvido.Quantidade,
                    Origem = "RequisicaoDeMateriais",
                    Quantidade = itemDevolvido.Quantidade,
                    Valor = Decimal.Round(itemDevolvido.Quantidade * custoMedio, 2)
                };

                movimentos.Add(mov);
            }

            return movimentos;
        }

        /// <summary>
        /// Builds a single consumption SAIDA as a BO rather than a list. It uses the same &gt;=
        /// rule as withdrawals: consuming at least the balance quantity takes the balance value,
        /// and otherwise the value is quantity × average cost rounded to cents.
        /// </summary>
        public MovimentoDeEstoqueBO Cria(ConsumoDeRacaoDTO consumo, ItemDeEstoqueBO itemDeEstoque, SaldoDeEstoqueDTO saldoDeEstoque, int idUsuario)
        {
            var movDeEstoque = new MovimentoDeEstoqueBO();

            movDeEstoque.CustoMedio = saldoDeEstoque.CustoMedio;
            movDeEstoque.DataEHora = DateTime.Now;
            movDeEstoque.DataReferencia = consumo.DataDeReferencia;
            movDeEstoque.Historico = "CONSUMO DE " + consumo.NomeDoItemDeEstoque + " EM " + consumo.NomeDoCentroDeCusto + " NESTA DATA";
            movDeEstoque.IdItem = consumo.IdItemDeEstoque;
            movDeEstoque.IdLocal = consumo.IdLocalDeArmazenagem;
            movDeEstoque.IdOrigem = consumo.Id;
            movDeEstoque.IdUnidadeDeMedida = itemDeEstoque.IdUnidade;
            movDeEstoque.IdUnidadeDeVolume = itemDeEstoque.IdUnidade;
            movDeEstoque.IdUsuario = idUsuario;
            movDeEstoque.Multiplo = 1;
            movDeEstoque.Natureza = "SAIDA";
            movDeEstoque.NumeroDeVolumes = consumo.Quantidade;
            movDeEstoque.Origem = "ConsumoDiarioDeRacao";
            movDeEstoque.Quantidade = consumo.Quantidade;
            movDeEstoque.Valor = consumo.Quantidade >= saldoDeEstoque.Quantidade ? saldoDeEstoque.Valor : Decimal.Round(consumo.Quantidade * saldoDeEstoque.CustoMedio, 2);

            return movDeEstoque;
        }
    }
}
