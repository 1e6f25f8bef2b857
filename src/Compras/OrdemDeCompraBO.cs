/*
 * Holds a purchase order as plain change-notifying state: a header of identifiers, texts and
 * stored amounts, a list of Item lines and a list of Parcela instalments. Nothing here derives one
 * field from another. AdicionaItem and AdicionaParcela only append, so QuantidadeDeItens, Total,
 * ValorBruto and the currency values stay as last set until the caller writes them. Every setter
 * compares the new value with the stored one and returns early when they are equal. Otherwise it
 * stores the value and raises OnPropertyChanged with the property's name.
 */
using System;
using System.Collections.Generic;
using Domain.bo;

namespace Domain.Compras
{
	/// <summary>
	/// A purchase order: header, lines and instalments. The factory that fills it keeps the totals.
	/// </summary>
	public class OrdemDeCompraBO : BasicBO
	{
		private DateTime dataDeElaboracao;

		public DateTime DataDeElaboracao
		{
			get { return dataDeElaboracao; }
			set
			{
				// DateTime equality compares ticks only, so a value that differs just in Kind
				// counts as equal and is not stored.
				if (dataDeElaboracao == value)
					return;

				dataDeElaboracao = value;
				OnPropertyChanged(nameof(DataDeElaboracao));
			}
		}

		private string formaDePagamento;

		public string FormaDePagamento
		{
			get { return formaDePagamento; }
			set
			{
				// String comparison is ordinal and case-sensitive, so "A" over "a" is stored and
				// notified; null over null returns early.
				if (formaDePagamento == value)
					return;

				formaDePagamento = value;
				OnPropertyChanged(nameof(FormaDePagamento));
			}
		}

		private int idCiente;

		public int IdCiente
		{
			get { return idCiente; }
			set
			{
				if (idCiente == value)
					return;

				idCiente = value;
				OnPropertyChanged(nameof(IdCiente));
			}
		}

		private int idEmpresa;

		public int IdEmpresa
		{
			get { return idEmpresa; }
			set
			{
				if (idEmpresa == value)
					return;

				idEmpresa = value;
				OnPropertyChanged(nameof(IdEmpresa));
			}
		}

		private int idFornecedor;

		public int IdFornecedor
		{
			get { return idFornecedor; }
			set
			{
				if (idFornecedor == value)
					return;

				idFornecedor = value;
				OnPropertyChanged(nameof(IdFornecedor));
			}
		}

		/// <summary>
		/// The currency id is stored on its own; the EmMoedaCorrente amounts are not converted from
		/// it here.
		/// </summary>
		private int idMoeda;

		public int IdMoeda
		{
			get { return idMoeda; }
			set
			{
				if (idMoeda == value)
					return;

				idMoeda = value;
				OnPropertyChanged(nameof(IdMoeda));
			}
		}

		private string numeroDoPedido;

		public string NumeroDoPedido
		{
			get { return numeroDoPedido; }
			set
			{
				if (numeroDoPedido == value)
					return;

				numeroDoPedido = value;
				OnPropertyChanged(nameof(NumeroDoPedido));
			}
		}

		private bool paga;

		public bool Paga
		{
			get { return paga; }
			set
			{
				if (paga == value)
					return;

				paga = value;
				OnPropertyChanged(nameof(Paga));
			}
		}

		/// <summary>
		/// A stored count, not Itens.Count; AdicionaItem leaves it unchanged, so after three lines
		/// are added it still reads 0 unless the caller sets it.
		/// </summary>
		private int quantidadeDeItens;

		public int QuantidadeDeItens
		{
			get { return quantidadeDeItens; }
			set
			{
				if (quantidadeDeItens == value)
					return;

				quantidadeDeItens = value;
				OnPropertyChanged(nameof(QuantidadeDeItens));
			}
		}

		private string prazoDeEntrega;

		public string PrazoDeEntrega
		{
			get { return prazoDeEntrega; }
			set
			{
				if (prazoDeEntrega == value)
					return;

				prazoDeEntrega = value;
				OnPropertyChanged(nameof(PrazoDeEntrega));
			}
		}

		/// <summary>
		/// Stored as a bare int; no values are defined or checked here.
		/// </summary>
		private int situacao;

		public int Situacao
		{
			get { return situacao; }
			set
			{
				if (situacao == value)
					return;

				situacao = value;
				OnPropertyChanged(nameof(Situacao));
			}
		}

		private string titulo;

		public string Titulo
		{
			get { return titulo; }
			set
			{
				if (titulo == value)
					return;

				titulo = value;
				OnPropertyChanged(nameof(Titulo));
			}
		}

		private string condicaoDePagamento;

		public string CondicaoDePagamento
		{
			get { return condicaoDePagamento; }
			set
			{
				if (condicaoDePagamento == value)
					return;

				condicaoDePagamento = value;
				OnPropertyChanged(nameof(CondicaoDePagamento));
			}
		}

		private string origem;

		public string Origem
		{
			get { return origem; }
			set
			{
				if (origem == value)
					return;

				origem = value;
				OnPropertyChanged(nameof(Origem));
			}
		}

		private int idOrigem;

		public int IdOrigem
		{
			get { return idOrigem; }
			set
			{
				if (idOrigem == value)
					return;

				idOrigem = value;
				OnPropertyChanged(nameof(IdOrigem));
			}
		}

		/// <summary>
		/// Total, ValorBruto and the two currency amounts are stored figures with no formula in
		/// this class; whatever fills the order has to keep them consistent with the lines and
		/// instalments.
		/// </summary>
		private decimal total;

		public decimal Total
		{
			get { return total; }
			set
			{
				// Decimal == ignores scale: setting 100.00 over 100.0 returns early, so the stored
				// 100.0 and its scale remain.
				if (total == value)
					return;

				total = value;
				OnPropertyChanged(nameof(Total));
			}
		}

		private decimal valorBruto;

		public decimal ValorBruto
		{
			get { return valorBruto; }
			set
			{
				if (valorBruto == value)
					return;

				valorBruto = value;
				OnPropertyChanged(nameof(ValorBruto));
			}
		}

		private decimal valorAtualEmMoedaCorrente;

		public decimal ValorAtualEmMoedaCorrente
		{
			get { return valorAtualEmMoedaCorrente; }
			set
			{
				if (valorAtualEmMoedaCorrente == value)
					return;

				valorAtualEmMoedaCorrente = value;
				OnPropertyChanged(nameof(ValorAtualEmMoedaCorrente));
			}
		}

		private decimal valorLiquidoEmMoedaCorrente;

		public decimal ValorLiquidoEmMoedaCorrente
		{
			get { return valorLiquidoEmMoedaCorrente; }
			set
			{
				if (valorLiquidoEmMoedaCorrente == value)
					return;

				valorLiquidoEmMoedaCorrente = value;
				OnPropertyChanged(nameof(ValorLiquidoEmMoedaCorrente));
			}
		}

		/// <summary>
		/// Initialised empty so that AdicionaItem can append at once; AdicionaItem requires Itens
		/// to be non-null, which the setter does not enforce.
		/// </summary>
		private List<Item> itens = new List<Item>();

		public List<Item> Itens
		{
			get { return itens; }
			set
			{
				// Equals on lists is reference equality, so a new list with the same lines still
				// notifies; changing the list through Add raises nothing.
				if (Equals(itens, value))
					return;

				itens = value;
				OnPropertyChanged(nameof(Itens));
			}
		}

		private List<Parcela> parcelas = new List<Parcela>();

		public List<Parcela> Parcelas
		{
			get { return parcelas; }
			set
			{
				if (Equals(parcelas, value))
					return;

				parcelas = value;
				OnPropertyChanged(nameof(Parcelas));
			}
		}

		/// <summary>
		/// Appends a line; the totals are left to the caller.
		/// </summary>
		public void AdicionaItem(Item item)
		{
			// Adds to the current list through the getter; no OnPropertyChanged is raised for
			// Itens, and duplicates are accepted.
			Itens.Add(item);
		}

		/// <summary>
		/// Appends an instalment; the totals are left to the caller.
		/// </summary>
		public void AdicionaParcela(Parcela parcela)
		{
			// Works like AdicionaItem: no notification, no check on Numero, and the same Parcela
			// can be added twice.
			Parcelas.Add(parcela);
		}

		/// <summary>
		/// One purchase line. Its amounts are independent stored values, so ValorBruto,
		/// ValorDaCompra and Desconto are not recomputed when Quantidade or PrecoUnitario change.
		/// </summary>
		public class Item : BusinessObjectBase
		{
			private decimal desconto;

			public decimal Desconto
			{
				get { return desconto; }
				set
				{
					if (desconto == value)
						return;

					desconto = value;
					OnPropertyChanged(nameof(Desconto));
				}
			}

			private string destino;

			public string Destino
			{
				get { return destino; }
				set
				{
					if (destino == value)
						return;

					destino = value;
					OnPropertyChanged(nameof(Destino));
				}
			}

			private int idItemDeEstoque;

			public int IdItemDeEstoque
			{
				get { return idItemDeEstoque; }
				set
				{
					if (idItemDeEstoque == value)
						return;

					idItemDeEstoque = value;
					OnPropertyChanged(nameof(IdItemDeEstoque));
				}
			}

			/// <summary>
			/// Nullable, so a line may have no unit of measure; null over null returns early.
			/// </summary>
			private int? idUnidadeDeMedida;

			public int? IdUnidadeDeMedida
			{
				get { return idUnidadeDeMedida; }
				set
				{
					if (idUnidadeDeMedida == value)
						return;

					idUnidadeDeMedida = value;
					OnPropertyChanged(nameof(IdUnidadeDeMedida));
				}
			}

			private string nomeDoItem;

			public string NomeDoItem
			{
				get { return nomeDoItem; }
				set
				{
					if (nomeDoItem == value)
						return;

					nomeDoItem = value;
					OnPropertyChanged(nameof(NomeDoItem));
				}
			}

			private string observacoes;

			public string Observacoes
			{
				get { return observacoes; }
				set
				{
					if (observacoes == value)
						return;

					observacoes = value;
					OnPropertyChanged(nameof(Observacoes));
				}
			}

			/// <summary>
			/// PrecoUnitario and Quantidade are plain inputs; with 4 × 25 the caller writes 100
			/// into ValorBruto itself if it wants it there.
			/// </summary>
			private decimal precoUnitario;

			public decimal PrecoUnitario
			{
				get { return precoUnitario; }
				set
				{
					if (precoUnitario == value)
						return;

					precoUnitario = value;
					OnPropertyChanged(nameof(PrecoUnitario));
				}
			}

			private string prioridade;

			public string Prioridade
			{
				get { return prioridade; }
				set
				{
					if (prioridade == value)
						return;

					prioridade = value;
					OnPropertyChanged(nameof(Prioridade));
				}
			}

			/// <summary>
			/// A decimal, so fractional quantities such as 12.5 are kept exactly.
			/// </summary>
			private decimal quantidade;

			public decimal Quantidade
			{
				get { return quantidade; }
				set
				{
					if (quantidade == value)
						return;

					quantidade = value;
					OnPropertyChanged(nameof(Quantidade));
				}
			}

			private string referencia;

			public string Referencia
			{
				get { return referencia; }
				set
				{
					if (referencia == value)
						return;

					referencia = value;
					OnPropertyChanged(nameof(Referencia));
				}
			}

			private decimal valorBruto;

			public decimal ValorBruto
			{
				get { return valorBruto; }
				set
				{
					if (valorBruto == value)
						return;

					valorBruto = value;
					OnPropertyChanged(nameof(ValorBruto));
				}
			}

			private decimal valorDaCompra;

			public decimal ValorDaCompra
			{
				get { return valorDaCompra; }
				set
				{
					if (valorDaCompra == value)
						return;

					valorDaCompra = value;
					OnPropertyChanged(nameof(ValorDaCompra));
				}
			}

			private decimal valorUnitarioMedio;

			public decimal ValorUnitarioMedio
			{
				get { return valorUnitarioMedio; }
				set
				{
					if (valorUnitarioMedio == value)
						return;

					valorUnitarioMedio = value;
					OnPropertyChanged(nameof(ValorUnitarioMedio));
				}
			}

			private decimal valorNaoReembolsavel;

			public decimal ValorNaoReembolsavel
			{
				get { return valorNaoReembolsavel; }
				set
				{
					if (valorNaoReembolsavel == value)
						return;

					valorNaoReembolsavel = value;
					OnPropertyChanged(nameof(ValorNaoReembolsavel));
				}
			}
		}

		/// <summary>
		/// One instalment; nothing here requires Numero to be unique or the instalments' Valor to
		/// add up to the order's Total.
		/// </summary>
		public class Parcela : BusinessObjectBase
		{
			/// <summary>
			/// Non-nullable, so an instalment that was never dated holds DateTime.MinValue.
			/// </summary>
			private DateTime dataVencimento;

			public DateTime DataVencimento
			{
				get { return dataVencimento; }
				set
				{
					if (dataVencimento == value)
						return;

					dataVencimento = value;
					OnPropertyChanged(nameof(DataVencimento));
				}
			}

			/// <summary>
			/// Stored as given; the list keeps the order in which AdicionaParcela appended,
			/// whatever Numero says.
			/// </summary>
			private int numero;

			public int Numero
			{
				get { return numero; }
				set
				{
					if (numero == value)
						return;

					numero = value;
					OnPropertyChanged(nameof(Numero));
				}
			}

			private decimal valor;

			public decimal Valor
			{
				get { return valor; }
				set
				{
					if (valor == value)
						return;

					valor = value;
					OnPropertyChanged(nameof(Valor));
				}
			}
		}
	}
}
