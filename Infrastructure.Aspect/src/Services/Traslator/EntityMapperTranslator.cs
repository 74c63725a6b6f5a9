/*
 * Two-way translator between one business type and one service type. A subclass supplies both
 * conversions, and Translate passes them the translator service so they can translate member
 * entities through it.
 */
using System;

namespace Infrastructure.Aspect.Services.Traslator
{
    /// <summary>
    /// Translates in both directions between a business entity and its data contract.
    /// </summary>
    public abstract class EntityMapperTranslator<TBusinessEntity, TServiceEntity> : IEntityTranslator
    {
        public bool CanTranslate(Type targetType, Type sourceType)
        {
            // Types must be exactly equal, so a subclass of either type is not accepted.
            return (targetType == typeof(TServiceEntity) && sourceType == typeof(TBusinessEntity))
                || (targetType == typeof(TBusinessEntity) && sourceType == typeof(TServiceEntity));
        }

        public object Translate(IEntityTranslatorService service, Type targetType, object source)
        {
            // Any other target is taken as TBusinessEntity, so call this only after CanTranslate
            // agrees, or the cast throws.
            if (targetType == typeof(TServiceEntity))
                return BusinessToService(service, (TBusinessEntity)source);
            return ServiceToBusiness(service, (TServiceEntity)source);
        }

        protected abstract TServiceEntity BusinessToService(IEntityTranslatorService service, TBusinessEntity value);

        protected abstract TBusinessEntity ServiceToBusiness(IEntityTranslatorService service, TServiceEntity value);
    }
}
