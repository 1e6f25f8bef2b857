/*
 * Fills a debit-note text template by replacing bracketed tokens with the note's number, date,
 * period, issuer, client, contact, amount due, that amount in words, and an expense table. The
 * table is assembled as RTF rows from one row template: a header, one row per item, a bold total
 * and, when advances exist, rows for advances and the balance. The amount due is the note total
 * minus advances, floored at zero.
 */
using System;
using System.Linq;
using Domain.bo;
using Infra.Service;

namespace Domain.Servicos
{
    public class TextoDeNotaDeDebitoFactory
    {
        public string CriaTexto(NotaDeDebitoBO nota, decimal saldoDosAdiantamentos, string modelo)
        {
            // Advances above the total give zero instead of a negative amount. A 1000.00 note with
            // 1200.00 of advances is due 0.00; with 300.00 of advances it is due 700.00.
            var saldoAPagar = saldoDosAdiantamentos > nota.ValorTotal ? decimal.Zero : nota.ValorTotal - saldoDosAdiantamentos;

            // Each Replace acts on every occurrence of its token. A null replacement, such as a
            // missing contact name, removes the token, while a null client, municipality or state
            // throws. The "/" date separator and the number separators follow the current culture.
            return modelo.Replace("[Numero da Nota]", nota.Id.ToString())
                .Replace("[Data]", nota.DataDeEmissao.ToString("dd/MM/yyyy"))
                .Replace("[Periodo de Referencia]", nota.PeriodoDeReferencia.Descricao.ToLower())
                .Replace("[Nome do Emitente]", nota.Empresa.RazaoSocial)
                .Replace("[Nome do Cliente]", nota.Cliente.Nome)
                .Replace("[Municipio do Cliente]", nota.Cliente.Municipio.Nome)
                .Replace("[Estado do Cliente]", nota.Cliente.Municipio.Estado.Sigla)
                .Replace("[Nome do Contato]", nota.NomeDoContato)
                .Replace("[Valor]", saldoAPagar.ToString("#,##0.00"))
                .Replace("[Valor por Extenso]", new ConversorParaExtenso().Converte(saldoAPagar))
                .Replace("[Quadro de Despesas]", montaQuadroDeDespesas(nota, saldoDosAdiantamentos, saldoAPagar));
        }

        private string montaQuadroDeDespesas(NotaDeDebitoBO nota, decimal saldoDosAdiantamentos, decimal saldoAPagar)
        {
            // The first row gets literal captions in place of the tokens, forming the column
            // header.
            var retorno = LinhaDoQuadroDeDespesas;
            retorno = retorno.Replace("[Data]", "Data");
            retorno = retorno.Replace("[Descricao]", "Descrição");
            retorno = retorno.Replace("[Valor]", "Valor");

            foreach (var item in nota.Itens.OrderBy(i => i.DataDoDocumento).ThenBy(i => i.Id))
            {
                // Only the newly appended row still contains tokens, so replacing across the whole
                // accumulated string fills just that row. Items are ordered by document date, then
                // Id.
                retorno += LinhaDoQuadroDeDespesas;
                retorno = retorno.Replace("[Data]", item.DataDoDocumento.ToString("dd/MM/yyyy"));
                retorno = retorno.Replace("[Descricao]", item.Descricao);
                retorno = retorno.Replace("[Valor]", item.Valor.ToString("#,##0.00") + new string(' ', 2));
            }

            retorno += LinhaDoQuadroDeDespesas;
            retorno = retorno.Replace("[Data]", string.Empty);
            // RTF \b and \b0 turn bold on and off around the total caption and value.
            retorno = retorno.Replace("[Descricao]", @"\b TOTAL\b0");
            retorno = retorno.Replace("[Valor]", string.Format(@"\b {0:#,##0.00}\b0", nota.ValorTotal));

            if(saldoDosAdiantamentos > decimal.Zero)
            {
                retorno += LinhaDoQuadroDeDespesas;
                retorno = retorno.Replace("[Data]", string.Empty);
                retorno = retorno.Replace("[Descricao]", @"\b ADIANTAMENTOS RECEBIDOS\b0");
                retorno = retorno.Replace("[Valor]", string.Format(@"\b {0:#,##0.00}\b0", saldoDosAdiantamentos));

                retorno += LinhaDoQuadroDeDespesas;
                retorno = retorno.Replace("[Data]", string.Empty);
                retorno = retorno.Replace("[Descricao]", @"\b SALDO A PAGAR\b0");
                retorno = retorno.Replace("[Valor]", string.Format(@"\b {0:#,##0.00}\b0", saldoAPagar));
            }            

            return retorno;
        }

        /// <summary>
        /// Returns one three-cell RTF table row whose cells hold the [Data], [Descricao] and
        /// [Valor] placeholders.
        /// </summary>
        private string LinhaDoQuadroDeDespesas
        {
            get
            {
                return string.Empty
                    + "{\\trowd \\fs16\\trbrdrt\\brdrs\\brdrw10 \\trbrdrl\\brdrs\\brdrw10 \\trbrdrb\\brdrs\\brdrw10 \\trbrdrr\\brdrs\\brdrw10 "
                    + @"\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs\qc\cellx1100 "
                    + @"\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs\sl1\ql\cellx7770 "
                    + @"\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs\cellx8950\intbl"
                    + "{[Data]\\qc\\li100\\ri100\\sb100\\sa30\\intbl\\cell}"
                    + "{[Descricao]\\li100\\ri100\\sb100\\sa30\\intbl\\cell}"
                    + "{[Valor]\\qr\\li100\\ri100\\sb100\\sa30\\intbl\\cell}"
                    + "\\row}";
            }
        }
    }
}
