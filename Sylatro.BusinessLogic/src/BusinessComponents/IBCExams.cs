/*
 * Declares the WCF service contract that BCExams implements, covering reads and writes of exams
 * and their categories; single lookups take a Guid Id.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Sylatro.BusinessEntities;
using Sylatro.BusinessLogic.DataAccess;

namespace Sylatro.BusinessLogic.BusinessComponents
{
    [ServiceContract]
    public interface IBCExams
    {
        [OperationContract]
        void AddCategoria(ExamCategory item);
        [OperationContract]
        void UpdateCategory(ExamCategory item);
        /// <summary>
        /// Although the parameter is named item, it is a sequence, and BCExams passes it to the
        /// category repository's bulk Add.
        /// </summary>
        [OperationContract]
        void AddCategories(IEnumerable<ExamCategory> item);
        [OperationContract]
        void DeleteCategoria(ExamCategory item);
      
        [OperationContract]
        IEnumerable<ExamCategory> GetCategorias();
        [OperationContract]
        ExamCategory GetCategory(Guid Id);

        [OperationContract]
        IEnumerable<Exam> GetExams();

        [OperationContract]
        Exam GetExam(Guid Id);
    
        [OperationContract]
        void AddExam(Exam item);

        [OperationContract]
        void DeleteExam(Exam item);

        [OperationContract]
        void UpdateExam(Exam item);
    }
}
