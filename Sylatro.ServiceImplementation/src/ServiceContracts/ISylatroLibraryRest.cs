/*
 * Both operations are GETs at a URI named after the method and answer in WCF's default XML format,
 * since no UriTemplate or response format is given.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Sylatro.BusinessEntities;

namespace Sylatro.ServiceContracts.ServiceContracts
{
    /// <summary>
    /// REST over XML.
    /// </summary>
    [ServiceContract]
    public interface ISylatroLibraryRest
    {
        [OperationContract, WebGet]
        String GetSystemDate();
        [OperationContract, WebGet]
        List<ExamCategory> ExamCategories();
    }
}
