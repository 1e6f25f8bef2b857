/*
 * Base for services that carry an IRepositorio, read and set through Repositorio.
 */
using Domain.interfaces;

namespace Domain.service
{
    public abstract class BasicService
    {
        protected IRepositorio repositorio;

        public IRepositorio Repositorio
        {
            get { return repositorio; }
            set { repositorio = value; }
        }
    }
}
