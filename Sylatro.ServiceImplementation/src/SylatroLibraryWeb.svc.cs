/*
 * Web-facing service for the server time, exam category lookup and method-call auditing. Category
 * lookups read the injected exam component. Audit calls build records from caller-supplied fields,
 * including a creation timestamp string, and hand them to the injected audit service, which also
 * computes average operation times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Sylatro.ServiceContracts;
using Sylatro.BusinessLogic.BusinessComponents;
using Sylatro.BusinessEntities;
using Sylatro.ServiceContracts.DataContracts;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Unity;
using Infrastructure.Aspect.Services.Traslator;
using Infrastructure.Aspect.Inspectors;

namespace Sylatro.ServiceImplementation
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SylatroLibraryWeb : ISylatroLibraryWeb
    {


        #region Public Properties
        private IBCExams _BCExams;
        [Dependency]
        public IBCExams BCExams
        {
            get { return _BCExams; }
            set { _BCExams = value; }
        }

        private IEntityTranslatorService _EntityTranslatorService;
        [Dependency]
        public IEntityTranslatorService EntityTranslatorService
        {
            get { return _EntityTranslatorService; }
            set { _EntityTranslatorService = value; }
        }

        private IMethodAuditService _MethodAuditService;
        [Dependency]
        public IMethodAuditService MethodAuditService
        {
            get { return _MethodAuditService; }
            set { _MethodAuditService = value; }
        }
        #endregion

        #region ISylatroLibraryWeb Members

        public DateTime GetSystemDate()
        {
            return DateTime.Now;
        }

        public List<ExamCategory> FindExamCategories(DCExamFindCategoryOperation operation)
        {
            // NONE returns an empty list; every other value returns all categories copied into a
            // new list.
            return operation == DCExamFindCategoryOperation.NONE ? new List<ExamCategory>() : BCExams.GetCategorias().ToList();
        }

        public void RegisterMethodInterceptor(Guid Id, string Solution, Guid Application, Guid Operation, string Module, string ClassName, string MethodName, string Created)
        {
            //2010-09-13T08:39:30.686341Z
            if (Created.ToLower().Contains("utc"))
            {
                // A UTC marker in any letter case is removed so DateTime.Parse gets a plain
                // timestamp; a null Created throws NullReferenceException at ToLower above.
                Created = Regex.Replace(Created, "utc", "", RegexOptions.IgnoreCase);
            }
            MethodAudit audit = new MethodAudit();
            audit.Id = Id;
            audit.Solution = Solution;
            audit.Application = Application;
            audit.Module = Module;
            // Parsing uses the current culture and throws FormatException on unreadable text, so
            // nothing is stored. A stripped timestamp parses with unspecified kind, which
            // ToLocalTime treats as UTC and shifts into the server's time zone. Text ending in Z
            // already parses as local time and is left unchanged.
            audit.Created = DateTime.Parse(Created).ToLocalTime();
            audit.ClassName = ClassName;
            audit.Method = MethodName;
            audit.Operation =Operation ;
            MethodAuditService.AddMethodAudit(audit);
        }

        public double GetOperationAverage(string solution, string module, string classname, string method)
        {
          // The audit service computes the average for the given solution, module, class and
          // method.
          return  MethodAuditService.GetTimeAverage(solution, module, classname, method);
        }
        #endregion
    }
    
}
