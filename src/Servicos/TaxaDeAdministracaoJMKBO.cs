/*
 * Holds one administration-fee billing entry as a BasicBO: client identification, commitment and
 * appropriation numbers, reference month, billing date, vehicle counts and total value. Every
 * property follows the same pattern. The setter returns early when the new value equals the stored
 * one; otherwise it stores the value and calls PU with the matching NomesDePropriedades key, so
 * assigning an equal value never calls PU. FaturavelFactory reads the active-vehicle count,
 * reference month, total and commitment fields from it to build an invoiceable record.
 */
using System;
using Domain.bo;
using DataTransfer;

namespace Domain.Servicos
{
    public class TaxaDeAdministracaoJMKBO : BasicBO
    {
        private int sequencia;
        public int Sequencia
        {
            get { return sequencia; }
            set
            {
                if (sequencia == value) return;
                sequencia = value;
                PU(NomesDePropriedades.Sequencia);
            }
        }

        private int idCliente;
        public int IdCliente
        {
            get { return idCliente; }
            set
            {
                if (idCliente == value) return;
                idCliente = value;
                PU(NomesDePropriedades.IdCliente);
            }
        }

        private string cnpjDoCliente;
        public string CnpjDoCliente
        {
            get { return cnpjDoCliente; }
            set
            {
                // Ordinal comparison is case-sensitive and treats null and an empty string as
                // different. So changing "abc" to "ABC", or null to "", stores the value and calls
                // PU, while null to null does neither.
                if (string.Equals(cnpjDoCliente, value, StringComparison.Ordinal)) return;
                cnpjDoCliente = value;
                PU(NomesDePropriedades.CnpjDoCliente);
            }
        }

        private string cnpjDoOrgaoDoEmpenho;
        public string CnpjDoOrgaoDoEmpenho
        {
            get { return cnpjDoOrgaoDoEmpenho; }
            set
            {
                if (string.Equals(cnpjDoOrgaoDoEmpenho, value, StringComparison.Ordinal)) return;
                cnpjDoOrgaoDoEmpenho = value;
                PU(NomesDePropriedades.CnpjDoOrgaoDoEmpenho);
            }
        }

        private string nomeDoCentroDeCustos;
        public string NomeDoCentroDeCustos
        {
            get { return nomeDoCentroDeCustos; }
            set
            {
                if (string.Equals(nomeDoCentroDeCustos, value, StringComparison.Ordinal)) return;
                nomeDoCentroDeCustos = value;
                PU(NomesDePropriedades.NomeDoCentroDeCustos);
            }
        }

        private string numeroDaNotaDeEmpenho;
        public string NumeroDaNotaDeEmpenho
        {
            get { return numeroDaNotaDeEmpenho; }
            set
            {
                if (string.Equals(numeroDaNotaDeEmpenho, value, StringComparison.Ordinal)) return;
                numeroDaNotaDeEmpenho = value;
                PU(NomesDePropriedades.NumeroDaNotaDeEmpenho);
            }
        }

        private string numeroDaDotacao;
        public string NumeroDaDotacao
        {
            get { return numeroDaDotacao; }
            set
            {
                if (string.Equals(numeroDaDotacao, value, StringComparison.Ordinal)) return;
                numeroDaDotacao = value;
                PU(NomesDePropriedades.NumeroDaDotacao);
            }
        }

        /// <summary>
        /// MesDeReferencia is free text with no format check, and FaturavelFactory places it
        /// verbatim into the fee description.
        /// </summary>
        private string mesDeReferencia;
        public string MesDeReferencia
        {
            get { return mesDeReferencia; }
            set
            {
                if (string.Equals(mesDeReferencia, value, StringComparison.Ordinal)) return;
                mesDeReferencia = value;
                PU(NomesDePropriedades.MesDeReferencia);
            }
        }

        private DateTime dataDeFaturamento;
        public DateTime DataDeFaturamento
        {
            get { return dataDeFaturamento; }
            set
            {
                // DateTime.Equals compares ticks only, so a value that differs just in
                // DateTimeKind counts as unchanged and the stored Kind is kept.
                if (DateTime.Equals(dataDeFaturamento, value)) return;
                dataDeFaturamento = value;
                PU(NomesDePropriedades.DataDeFaturamento);
            }
        }

        /// <summary>
        /// This count becomes both the Quantidade and the vehicle number in the description of the
        /// invoiceable record built from this entry.
        /// </summary>
        private int numeroDeVeiculosAtivos;
        public int NumeroDeVeiculosAtivos
        {
            get { return numeroDeVeiculosAtivos; }
            set
            {
                if (numeroDeVeiculosAtivos == value) return;
                numeroDeVeiculosAtivos = value;
                PU(NomesDePropriedades.NumeroDeVeiculosAtivos);
            }
        }

        private int numeroDeVeiculosEmManutencao;
        public int NumeroDeVeiculosEmManutencao
        {
            get { return numeroDeVeiculosEmManutencao; }
            set
            {
                if (numeroDeVeiculosEmManutencao == value) return;
                numeroDeVeiculosEmManutencao = value;
                PU(NomesDePropriedades.NumeroDeVeiculosEmManutencao);
            }
        }

        private decimal valorTotal;
        public decimal ValorTotal
        {
            get { return valorTotal; }
            set
            {
                // decimal.Equals compares numeric value, not scale. Setting 10.00 over a stored
                // 10.0 keeps the old representation and makes no PU call.
                if (decimal.Equals(valorTotal, value)) return;
                valorTotal = value;
                PU(NomesDePropriedades.ValorTotal);
            }
        }

        private int sequenciaRegistro;
        public int SequenciaRegistro
        {
            get { return sequenciaRegistro; }
            set
            {
                if (sequenciaRegistro == value) return;
                sequenciaRegistro = value;
                PU(NomesDePropriedades.SequenciaRegistro);
            }
        }
    }
}
