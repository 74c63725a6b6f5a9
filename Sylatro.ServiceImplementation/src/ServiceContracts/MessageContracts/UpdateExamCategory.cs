using System.Collections.Generic;
using System.ServiceModel;
using Sylatro.BusinessEntities;

namespace Sylatro.ServiceContracts.MessageContracts
{
    /// <summary>
    /// Each category's ChangeTracker.State says whether it is added, modified or deleted.
    /// </summary>
    [MessageContract]
    public class UpdateExamCategoryRequest
    {
        [MessageBodyMember]
        public List<ExamCategory> Categories { get; set; }
    }

    [MessageContract]
    public class UpdateExamCategoryResponse
    {
    }
}
