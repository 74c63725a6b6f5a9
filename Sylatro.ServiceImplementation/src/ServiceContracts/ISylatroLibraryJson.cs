using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Infrastructure.Aspect.Inspectors;
using Sylatro.BusinessEntities;

namespace Sylatro.ServiceContracts
{
    /// <summary>
    /// REST over JSON; RegisterMethodInterceptor takes its arguments from the query string (Mono
    /// reads a wrapped body once for all parameters and fails on an empty one).
    /// </summary>
    [ServiceContract]
    public interface ISylatroLibraryJson
    {
        [OperationContract, WebGet(ResponseFormat = WebMessageFormat.Json)]
        String GetSystemDate();
        [OperationContract, WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<ExamCategory> ExamCategories();
        [OperationContract, WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "RegisterMethodInterceptor?Id={Id}&Solution={Solution}&Application={Application}&Operation={Operation}&Module={Module}&ClassName={ClassName}&MethodName={MethodName}")]
        void RegisterMethodInterceptor(Guid Id, string Solution, Guid Application, Guid Operation, string Module, string ClassName, string MethodName);
        [OperationContract, WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<MethodAudit> GetMethodAuditInfo();
    }
}
