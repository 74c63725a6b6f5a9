using System;
using System.Runtime.Serialization;

namespace Infrastructure.Aspect.Inspectors
{
    /// <summary>
    /// One call of a method; the audits of one Operation give its span. Stamped when made.
    /// </summary>
    [DataContract]
    public class MethodAudit
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Solution { get; set; }
        [DataMember]
        public Guid Application { get; set; }
        [DataMember]
        public Guid Operation { get; set; }
        [DataMember]
        public string Module { get; set; }
        [DataMember]
        public string ClassName { get; set; }
        [DataMember]
        public string Method { get; set; }
        [DataMember]
        public DateTime Created { get; set; } = DateTime.Now;
    }
}
