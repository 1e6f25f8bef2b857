/*
 * Holds one numbering-control record for fiscal documents: a company id, a note type, a series,
 * and the last note, RPS and RPS-lot numbers used. Every setter compares the incoming value with
 * the stored one and returns early when they match. Otherwise it stores the value and calls the
 * inherited Propriedade with that property's PropriedadesBO key, so that call runs only on real
 * changes.
 */
namespace Domain.Servicos
{
    public class ControleNotasFiscaisBO : bo.BasicBO
    {
        private int _idEmpresa;
        private string _tipoDeNota;
        private string _serie;
        private int _numeroDaUltimaNota;
        private int _numeroDoUltimoRPS;
        private int _numeroDoUltimoLote;

        public int IdEmpresa
        {
            get { return _idEmpresa; }

            set
            {
                // The static object.Equals compares the boxed ints by value, so assigning the
                // current id again (5 over 5) skips the Propriedade call.
                if (Equals(_idEmpresa, value))
                    return;

                _idEmpresa = value;
                Propriedade(PropriedadesBO.IdEmpresa);
            }
        }

        public string TipoDeNota
        {
            get { return _tipoDeNota; }

            set
            {
                // object.Equals is null-safe here: null over null counts as equal and returns,
                // while null over "A" or "A" over null stores the new value and reports it.
                if (Equals(_tipoDeNota, value))
                    return;

                _tipoDeNota = value;
                Propriedade(PropriedadesBO.TipoDeNota);
            }
        }

        public string Serie
        {
            get { return _serie; }

            set
            {
                if (Equals(_serie, value))
                    return;

                _serie = value;
                Propriedade(PropriedadesBO.Serie);
            }
        }

        public int NumeroDaUltimaNota
        {
            get { return _numeroDaUltimaNota; }

            set
            {
                if (Equals(_numeroDaUltimaNota, value))
                    return;

                _numeroDaUltimaNota = value;
                Propriedade(PropriedadesBO.NumeroDaUltimaNota);
            }
        }

        public int NumeroDoUltimoRPS
        {
            get { return _numeroDoUltimoRPS; }

            set
            {
                if (Equals(_numeroDoUltimoRPS, value))
                    return;

                _numeroDoUltimoRPS = value;
                Propriedade(PropriedadesBO.NumeroDoUltimoRPS);
            }
        }

        /// <summary>
        /// This property is backed by _numeroDoUltimoLote, and its setter reports the change under
        /// PropriedadesBO.NumeroDoUltimoLoteDeRPS.
        /// </summary>
        public int NumeroDoUltimoLoteDeRPS
        {
            get { return _numeroDoUltimoLote; }

            set
            {
                if (Equals(_numeroDoUltimoLote, value))
                    return;

                _numeroDoUltimoLote = value;
                Propriedade(PropriedadesBO.NumeroDoUltimoLoteDeRPS);
            }
        }
    }
}
