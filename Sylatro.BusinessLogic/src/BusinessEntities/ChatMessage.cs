/*
 * Entity of the ChatMessages set of SylaTroLibraryEntities, serialized with only its Id.
 */
using System;
using System.Runtime.Serialization;

namespace Sylatro.BusinessEntities
{
    [DataContract]
    public class ChatMessage
    {
        [DataMember]
        public Guid Id { get; set; }
    }
}
