/*
 * Holds a farm service order as properties that raise a change notification only when their value
 * differs. These cover the emission date, the crop year as both an Id and a loaded object, the
 * harvest label, crop, operation, contract, price per hectare and total area, plus the list of
 * fields worked with their own areas. Nothing here derives AreaTotal from the fields' areas or
 * keeps IdAnoAgricola in step with AnoAgricola, so callers must set each one.
 */
using System;
using System.Collections.Generic;
using Domain.bo;
using Domain.entity;

namespace Domain.ControleAgricola
{
	/// <summary>
	/// A farm service order: the operation carried out by a contracted supplier on fields of a
	/// crop, priced per hectare.
	/// </summary>
	public class OrdemDeServicoBO : BasicBO
	{
		private DateTime dataDeEmissao;

		public DateTime DataDeEmissao
		{
			get { return dataDeEmissao; }
			set
			{
				if (dataDeEmissao == value)
					return;

				dataDeEmissao = value;
				OnPropertyChanged(nameof(DataDeEmissao));
			}
		}

		private int idAnoAgricola;

		public int IdAnoAgricola
		{
			get { return idAnoAgricola; }
			set
			{
				if (idAnoAgricola == value)
					return;

				idAnoAgricola = value;
				OnPropertyChanged(nameof(IdAnoAgricola));
			}
		}

		/// <summary>
		/// The full name is needed because Domain.ContabilidadeGerencial is not among this file's
		/// usings.
		/// </summary>
		private Domain.ContabilidadeGerencial.AnoAgricolaBO anoAgricola;

		public Domain.ContabilidadeGerencial.AnoAgricolaBO AnoAgricola
		{
			get { return anoAgricola; }
			set
			{
				if (Equals(anoAgricola, value))
					return;

				anoAgricola = value;
				OnPropertyChanged(nameof(AnoAgricola));
			}
		}

		private string safra;

		public string Safra
		{
			get { return safra; }
			set
			{
				if (safra == value)
					return;

				safra = value;
				OnPropertyChanged(nameof(Safra));
			}
		}

		private CulturaBO cultura;

		public CulturaBO Cultura
		{
			get { return cultura; }
			set
			{
				if (Equals(cultura, value))
					return;

				cultura = value;
				OnPropertyChanged(nameof(Cultura));
			}
		}

		private OperacaoAgricolaBO operacao;

		public OperacaoAgricolaBO Operacao
		{
			get { return operacao; }
			set
			{
				if (Equals(operacao, value))
					return;

				operacao = value;
				OnPropertyChanged(nameof(Operacao));
			}
		}

		private ContratoDeServicoAgricolaBO contratoDeServico;

		public ContratoDeServicoAgricolaBO ContratoDeServico
		{
			get { return contratoDeServico; }
			set
			{
				if (Equals(contratoDeServico, value))
					return;

				contratoDeServico = value;
				OnPropertyChanged(nameof(ContratoDeServico));
			}
		}

		/// <summary>
		/// Null means no price per hectare has been given. AreaTotal, by contrast, is a plain
		/// decimal and reads 0 until assigned.
		/// </summary>
		private decimal? valorPorHa;

		public decimal? ValorPorHa
		{
			get { return valorPorHa; }
			set
			{
				if (valorPorHa == value)
					return;

				valorPorHa = value;
				OnPropertyChanged(nameof(ValorPorHa));
			}
		}

		private decimal areaTotal;

		public decimal AreaTotal
		{
			get { return areaTotal; }
			set
			{
				if (areaTotal == value)
					return;

				areaTotal = value;
				OnPropertyChanged(nameof(AreaTotal));
			}
		}

		/// <summary>
		/// The list starts out empty, so Lavouras is not null unless a caller assigns null. The
		/// setter compares list references, so adding or removing fields in place raises no
		/// notification for Lavouras.
		/// </summary>
		private List<LavouraDaOrdem> lavouras = new List<LavouraDaOrdem>();

		public List<LavouraDaOrdem> Lavouras
		{
			get { return lavouras; }
			set
			{
				if (Equals(lavouras, value))
					return;

				lavouras = value;
				OnPropertyChanged(nameof(Lavouras));
			}
		}

		/// <summary>
		/// A field the order is carried out on, and the area worked.
		/// </summary>
		public class LavouraDaOrdem : BusinessObjectBase
		{
			private Lavoura lavoura;

			public Lavoura Lavoura
			{
				get { return lavoura; }
				set
				{
					if (Equals(lavoura, value))
						return;

					lavoura = value;
					OnPropertyChanged(nameof(Lavoura));
				}
			}

			/// <summary>
			/// The area worked on this one field, 0 until set; it is stored apart from the order's
			/// AreaTotal.
			/// </summary>
			private decimal area;

			public decimal Area
			{
				get { return area; }
				set
				{
					if (area == value)
						return;

					area = value;
					OnPropertyChanged(nameof(Area));
				}
			}
		}
	}
}
