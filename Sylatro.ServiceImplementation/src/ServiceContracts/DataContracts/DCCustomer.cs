/*
 * The data contract form of Customer: the same Id, Name and LastName, with no change tracker.
 */
using System;
using System.Runtime.Serialization;

namespace Sylatro.ServiceContracts.DataContracts
{
    [DataContract]
    public class DCCustomer
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string LastName { get; set; }
    }
}
