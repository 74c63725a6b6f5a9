/*
 * Message contracts of FindExamCategories, with each property a separate element of the message
 * body. The request carries a DCExamFindCategoryOperation and the response the ExamCategory
 * entities found.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Sylatro.BusinessEntities;
using Sylatro.ServiceContracts.DataContracts;

namespace Sylatro.ServiceContracts.MessageContracts
{
    [MessageContract]
    public class FindCategoryRequest
    {
        [MessageBodyMember]
        public DCExamFindCategoryOperation Operation { get; set; }
    }

    [MessageContract]
    public class FindCategoryResponse
    {
        [MessageBodyMember]
        public IEnumerable<ExamCategory> ExamCategories { get; set; }
    }
}
