/*
 * EntityTranslatorService uses the first translator whose CanTranslate accepts the target and
 * source types.
 */
using System;

namespace Infrastructure.Aspect.Services.Traslator
{
    public interface IEntityTranslator
    {
        bool CanTranslate(Type targetType, Type sourceType);
        object Translate(IEntityTranslatorService service, Type targetType, object source);
    }
}
