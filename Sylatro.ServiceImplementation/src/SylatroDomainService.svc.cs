/*
 * Publishes exam categories and exams to RIA Services clients, passing every query and change
 * operation to the injected exam business component. RIA recognises the methods by their Get,
 * Insert, Update and Delete prefixes. A client change set sent through Submit is therefore
 * dispatched to the matching category method for each entry.
 */
using System.Linq;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server;
using System.ServiceModel.Activation;
using Sylatro.BusinessLogic.BusinessComponents;
using Sylatro.BusinessEntities;
using Unity;

namespace Sylatro.ServiceImplementation
{
    [EnableClientAccess()]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SylatroDomainService : DomainService
    {
        #region Public Properties

        private IBCExams _BCExams;
        [Dependency]
        public IBCExams BCExams
        {
            // The protected getter keeps the component readable only inside this class hierarchy,
            // while the public setter stays open for injection.
            protected get { return _BCExams; }
            set { _BCExams = value; }
        }
        #endregion

        public IQueryable<ExamCategory> GetExamCategories()
        {
            return BCExams.GetCategorias().AsQueryable();
        }

        public IQueryable<Exam> GetExam()
        {
            return BCExams.GetExams().AsQueryable();
        }

        public void InsertExamCategories(ExamCategory examCategory)
        {
            BCExams.AddCategoria(examCategory);
        }

        public void DeleteExamCategories(ExamCategory examCategory)
        {
            BCExams.DeleteCategoria(examCategory);
        }

        public void UpdateExamCategories(ExamCategory examCategory)
        {
            // The entity is flagged as modified before UpdateCategory runs, so it reaches the
            // business layer already in that state.
            examCategory.MarkAsModified();
            BCExams.UpdateCategory(examCategory);
        }

        public override bool Submit(ChangeSet changeSet)
        {
            return base.Submit(changeSet);
        } 
    }
}
