using System.Runtime.Serialization;

namespace Sylatro.ServiceContracts.DataContracts
{
    /// <summary>
    /// Wraps an entity for a Maintenance operation.
    /// </summary>
    [DataContract]
    public class DCE<T>
    {
        [DataMember]
        public T Entity { get; set; }
    }
}
