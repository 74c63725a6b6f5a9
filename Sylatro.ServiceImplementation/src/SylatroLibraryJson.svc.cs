/*
 * Serves JSON-facing operations: the server date as text, the exam category list, and writing and
 * reading method-call audit records. Exam data comes from the injected exam component and passes
 * through the injected entity translator before it is returned. Audit records go straight to the
 * injected audit service. All three dependencies are set by Unity property injection, so each
 * stays null if the instance is not built up through the container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sylatro.ServiceContracts;
using Sylatro.BusinessLogic.BusinessComponents;
using Sylatro.BusinessEntities;
using Unity;
using System.ServiceModel.Activation;
using Infrastructure.Aspect.Services.Traslator;
using Infrastructure.Aspect.Inspectors;

namespace Sylatro.ServiceImplementation
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SylatroLibraryJson : ISylatroLibraryJson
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

        #region ISylatroLibraryJson Members

        public String GetSystemDate()
        {
            // Formats server local time with the current culture as full weekday name, full month
            // name, two-digit day and four-digit year.
            return DateTime.Now.ToString("dddd, MMMM dd, yyyy");
        }

        public List<ExamCategory> ExamCategories()
        {  
            // The categories are run through the translator as a sequence of the same entity type,
            // then copied into a new list for the contract.
            return EntityTranslatorService.Translate<IEnumerable<ExamCategory>>(BCExams.GetCategorias()).ToList();
        }


        public void RegisterMethodInterceptor(Guid Id, string Solution, Guid Application, Guid Operation, string Module, string ClassName, string MethodName)
        {
            // Each call parameter is copied onto the matching field of a new audit record, which
            // the audit service then stores.
            MethodAudit audit = new MethodAudit();
            audit.Id = Id;
            audit.Solution = Solution;
            audit.Application = Application;
            audit.Module = Module;
            audit.ClassName = ClassName;
            audit.Method = MethodName;
            audit.Operation = Operation;
           MethodAuditService.AddMethodAudit(audit);
        }


        public List<MethodAudit> GetMethodAuditInfo()
        {
            return MethodAuditService.GetAll();
        }
        #endregion
    }
}
