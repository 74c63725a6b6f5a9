/*
 * Main exam library service. It reports status with a log entry, finds exam categories, applies
 * batches of client-tracked category changes, and adds single categories or exams taken from their
 * wrappers. Each call gets a fresh instance, so the injected exam component, translator and
 * container are set again per request and nothing carries over between calls. Each category's
 * change-tracker state decides whether it is added, updated or deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sylatro.ServiceContracts;
using Sylatro.ServiceContracts.DataContracts;
using Infrastructure.Aspect.Services.Traslator;
using Sylatro.ServiceContracts.MessageContracts;
using Sylatro.BusinessLogic.BusinessComponents;
using Sylatro.BusinessEntities;
using Unity;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.ServiceModel.Activation;
using System.ServiceModel;
using System.Security.Principal;

namespace Sylatro.ServiceImplementation
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class SylatroLibraryService : ISylatroLibraryService
    {

        #region Public Properties

        /// <summary>
        /// servicio de negocio de la entidad
        /// </summary>
        private IBCExams _BCExams;
        [Dependency]
        public IBCExams BCExams
        {
            get { return _BCExams; }
            set { _BCExams = value; }
        }

        /// <summary>
        /// Servicio de traducción entidades y contratos de datos.
        /// </summary>
        private IEntityTranslatorService _EntityTranslatorService;
        [Dependency]
        public IEntityTranslatorService EntityTranslatorService
        {
            get { return _EntityTranslatorService; }
            set { _EntityTranslatorService = value; }
        }


        /// <summary>
        /// Kept so that logging objects can be resolved at call time; the getter is protected,
        /// leaving only the setter public for injection.
        /// </summary>
        private IUnityContainer container;
        [Dependency]
        public IUnityContainer UnityContainer
        {
            protected get { return container; }
            set { container = value; }
        }

        #endregion
        #region ISylatroLibraryService Members

        public string GetStatus()
        {
            // LogWriter is resolved from the container on each call. When logging is enabled, the
            // current Windows identity is written under the AspectServicePolicy category. The
            // status string is returned either way.
            LogWriter writer = UnityContainer.Resolve<LogWriter>();
            if (writer.IsLoggingEnabled())
            {

                writer.Write(
                String.Format("Windows Identity {0}", WindowsIdentity.GetCurrent().Name),
                "AspectServicePolicy");
            }
            return "server running";
        }

        public void LogService(string Message)
        {
            // The message goes to the server console, then every call ends in an
            // ApplicationException, which reaches the caller as a fault.
            Console.WriteLine(Message);
            throw new ApplicationException("error en la consola");
        }

        public FindCategoryResponse FindExamCategories(FindCategoryRequest request)
        {
            FindCategoryResponse response = new FindCategoryResponse();
            // NONE yields an empty list rather than null; any other operation value returns all
            // categories.
            switch (request.Operation)
            {
                case DCExamFindCategoryOperation.NONE:
                    {
                        response.ExamCategories = new List<ExamCategory>();
                        break;
                    }
                default:
                {
                    response.ExamCategories = BCExams.GetCategorias();
                    break;
                }
            }
            return response;
        }

        public UpdateExamCategoryResponse UpdateExamCategory(UpdateExamCategoryRequest request)
        {
            UpdateExamCategoryResponse response = new UpdateExamCategoryResponse();
            // Requests are split by tracked state, and items in any other state, such as
            // Unchanged, are ignored. Each ToList finishes its pass over request.Categories before
            // any business call, and a null Categories throws ArgumentNullException. Example:
            // states Added, Modified and Unchanged give one add, one update and no delete.
            List<ExamCategory> added = (from c in request.Categories where c.ChangeTracker.State == ObjectState.Added select c).ToList();
            List<ExamCategory> modified = (from c in request.Categories where c.ChangeTracker.State == ObjectState.Modified select c).ToList();
            List<ExamCategory> deleted = (from c in request.Categories where c.ChangeTracker.State == ObjectState.Deleted select c).ToList();

            // Additions go in as one batch, then updates, then deletes one item at a time; an
            // exception from any call stops every item after it.
            BCExams.AddCategories(added);
            modified.ForEach(BCExams.UpdateCategory);
            deleted.ForEach(BCExams.DeleteCategoria);
            return response;
        }

        public void MaintenanceExamCategory(DCE<ExamCategory> ExamCategory)
        {
            BCExams.AddCategoria(ExamCategory.Entity);
        } 

        public void MaintenanceExam(DCE<Exam> Exam)
        {
            BCExams.AddExam(Exam.Entity);
        } 

        #endregion
    }
}
