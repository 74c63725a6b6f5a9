namespace Infrastructure.Aspect.Services.Traslator
{
    /// <summary>
    /// Translates business entities to data contracts and back through the registered translators.
    /// </summary>
    public interface IEntityTranslatorService
    {
        T Translate<T>(object source);
    }
}
