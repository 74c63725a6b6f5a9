/*
 * A self-tracking entity of the ExamCategories set; Exam refers to it through its ExamCategory
 * property.
 */
using System;
using System.Runtime.Serialization;

namespace Sylatro.BusinessEntities
{
    [DataContract]
    public class ExamCategory : SelfTrackingEntity
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }
    }
}
