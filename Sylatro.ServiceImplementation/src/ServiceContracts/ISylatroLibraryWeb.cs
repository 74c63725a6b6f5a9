/*
 * Library operations for web clients: the system date, categories chosen by a
 * DCExamFindCategoryOperation, one method audit given as plain values, and an average for one
 * solution, module, class and method.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Sylatro.BusinessEntities;
using Sylatro.ServiceContracts.DataContracts;

namespace Sylatro.ServiceContracts
{
    [ServiceContract]
    public interface ISylatroLibraryWeb
    {
        [OperationContract]
        DateTime GetSystemDate();
        [OperationContract]
        List<ExamCategory> FindExamCategories(DCExamFindCategoryOperation operation);
        /// <summary>
        /// Created is a date such as "2010-09-13T08:39:30.686341Z", with or without "UTC".
        /// </summary>
        [OperationContract]
        void RegisterMethodInterceptor(Guid Id, string Solution, Guid Application, Guid Operation, string Module, string ClassName, string MethodName, string Created);
        /// <summary>
        /// These parameter names are lower-case, unlike RegisterMethodInterceptor's, which matters
        /// wherever arguments are bound by name.
        /// </summary>
        [OperationContract]
        double GetOperationAverage(string solution, string module, string classname, string method);
    }
}
