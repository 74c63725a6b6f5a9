using System;
using System.Linq;

namespace Infrastructure.Aspect.Services.Traslator
{
    public class EntityTranslatorService : IEntityTranslatorService
    {
        private readonly IEntityTranslator[] translators;

        /// <summary>
        /// Unity hands in every named IEntityTranslator registration.
        /// </summary>
        public EntityTranslatorService(IEntityTranslator[] translators)
        {
            this.translators = translators;
        }

        /// <summary>
        /// A source that already is a T is handed back as it is.
        /// </summary>
        public T Translate<T>(object source)
        {
            if (source is T) return (T)source;
            IEntityTranslator translator = translators.FirstOrDefault(t => t.CanTranslate(typeof(T), source.GetType()));
            if (translator == null)
                throw new InvalidOperationException(String.Format("No translator from {0} to {1}.", source.GetType(), typeof(T)));
            return (T)translator.Translate(this, typeof(T), source);
        }
    }
}
