/*
 * Holds a service code and its description; each setter stores a value and reports it through the
 * inherited Propriedade only when it differs from the stored one.
 */
namespace Domain.Servicos
{
    public class ServicoISSBO : bo.BasicBO
    {
        private string _codigo;
        private string _descricao;

        public string Codigo
        {
            get { return _codigo; }

            set
            {
                // Strings compare by content, so an equal but separate string instance counts as
                // unchanged.
                if (Equals(_codigo, value))
                    return;

                _codigo = value;
                Propriedade(PropriedadesBO.Codigo);
            }
        }

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                if (Equals(_descricao, value))
                    return;

                _descricao = value;
                Propriedade(PropriedadesBO.Descricao);
            }
        }
    }
}
