using System;
using System.Runtime.Serialization;

namespace Sylatro.BusinessEntities
{
    /// <summary>
    /// The category is an independent association: the Exams table keeps its key, the class only
    /// the navigation property.
    /// </summary>
    [DataContract]
    public class Exam : SelfTrackingEntity
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public ExamCategory ExamCategory { get; set; }
    }
}
