/*
 * A self-tracking entity of the Customers set; DCCustomer carries the same three values without a
 * change tracker.
 */
using System;
using System.Runtime.Serialization;

namespace Sylatro.BusinessEntities
{
    [DataContract]
    public class Customer : SelfTrackingEntity
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string LastName { get; set; }
    }
}
