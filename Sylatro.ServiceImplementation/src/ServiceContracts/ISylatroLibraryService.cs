/*
 * Operations of the library service: status and log calls, a category search and a category batch
 * update that take message contracts, and upkeep of a single category or exam wrapped in DCE.
 * Every operation, void ones included, waits for a reply.
 */
using System.ServiceModel;
using Sylatro.BusinessEntities;
using Sylatro.ServiceContracts.DataContracts;
using Sylatro.ServiceContracts.MessageContracts;

namespace Sylatro.ServiceContracts
{
    [ServiceContract]
    public interface ISylatroLibraryService
    {
        [OperationContract]
        string GetStatus();
        [OperationContract]
        void LogService(string Message);
        [OperationContract]
        FindCategoryResponse FindExamCategories(FindCategoryRequest request);
        [OperationContract]
        UpdateExamCategoryResponse UpdateExamCategory(UpdateExamCategoryRequest request);
        [OperationContract]
        void MaintenanceExamCategory(DCE<ExamCategory> ExamCategory);
        [OperationContract]
        void MaintenanceExam(DCE<Exam> Exam);
    }
}
