/*
 * Entity of SkySchoolContainer's Students set; a plain class with no change tracker.
 */
using System;
using System.Runtime.Serialization;

namespace Sylatro.BusinessEntities
{
    [DataContract]
    public class Student
    {
        [DataMember]
        public Guid Id { get; set; }
    }
}
