/*
 * Builds a new order DTO with default values for callers to fill in. The situation starts as "Em
 * Aberto", all three dates are set to today, and its four child lists start empty.
 */
namespace Domain.ControleAgricola
{
    using System;
    using System.Collections.Generic;
    using DataTransfer.DTO;

	public class OrdemDeServicoFactory
	{
        public OrdemDeServicoDTO CriaOrdem()
        {
            // DateTime.Today has no time part. The lists start empty rather than null, so callers
            // can Add entries straight away without checking for null.
            return new OrdemDeServicoDTO()
                             {
                                 DataDeEmissao = DateTime.Today,
                                 DataExecucaoInicial = DateTime.Today,
                                 DataExecucaoFinal = DateTime.Today,
                                 Situacao = "Em Aberto",
                                 Lavouras = new List<OrdemDeServicoDTO.Lavoura>(),
                                 Insumos = new List<OrdemDeServicoDTO.Insumo>(),
                                 Maquinas = new List<OrdemDeServicoDTO.Maquina>(),
                                 Operadores = new List<OrdemDeServicoDTO.Operador>()
                             };
                
        }

	}
}
