using Sylatro.BusinessEntities;
using Sylatro.ServiceContracts.DataContracts;
using Infrastructure.Aspect.Services.Traslator;

namespace Sylatro.ServiceImplementation.Translators
{
    /// <summary>
    /// Maps Customer to and from DCCustomer by copying only Id, Name and LastName in each
    /// direction.
    /// </summary>
    public class CustomerTranslator : EntityMapperTranslator<Customer, DCCustomer>
    {
        #region Internal methods
        /// <summary>
        /// Funcion encargada de traducir el objeto de negocio a contrato de datos.
        /// </summary>
        /// <param name="value">Cliente del tipo entidad.</param>
        /// <returns>Cliente del tipo datacontract.</returns>
        protected override DCCustomer BusinessToService(IEntityTranslatorService service, Customer value)
        {
            // A new contract object is built on every call, so changing it later does not affect
            // the entity it came from.
            return new DCCustomer()
                                    {
                                        Id = value.Id,
                                        Name = value.Name,
                                        LastName = value.LastName
                                    };
        }

        /// <summary>
        /// Funcion encargada de traducir el contrato de datos a objeto de negocio.
        /// </summary>
        /// <param name="value">Cliente del tipo datacontract.</param>
        /// <returns>Cliente del tipo entidad.</returns>
        protected override Customer ServiceToBusiness(IEntityTranslatorService service, DCCustomer value)
        {
            // A new entity is created rather than looked up, so it carries none of the state of
            // any stored customer with the same Id.
            return new Customer()
                                 {
                                     Id = value.Id,
                                     Name = value.Name,
                                     LastName = value.LastName
                                 };
        }
        #endregion
    }
}
