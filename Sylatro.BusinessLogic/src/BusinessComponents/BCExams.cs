/*
 * Serves exam and exam-category requests by passing each call unchanged to one of two repositories
 * that Unity injects through properties. No method checks or changes its input, so each call
 * behaves exactly as the repository it reaches does, including on null input or an unknown Id.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Activation;
using Unity;
using Sylatro.BusinessEntities;
using Sylatro.BusinessLogic.DataAccess;

namespace Sylatro.BusinessLogic.BusinessComponents
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class BCExams: IBCExams
    {
      
        /// <summary>
        /// Unity fills this through property injection. The getter is protected, so outside code
        /// can assign the repository but only this class and its subclasses can read it. If the
        /// object is created without Unity, every category call throws NullReferenceException.
        /// </summary>
        [Dependency]
        public IExamCategoryRepository ExamCategoryRepository { protected get; set; }

        [Dependency]
        public IExamRepository ExamRepository { get; set; }

        public void AddCategoria(ExamCategory item)
        {
            ExamCategoryRepository.Add(item);
        }

        public void AddCategories(IEnumerable<ExamCategory> Categories)
        {
            ExamCategoryRepository.Add(Categories);
        }

        public IEnumerable<ExamCategory> GetCategorias()
        {
            return ExamCategoryRepository.GetAll();


        }

        public void DeleteCategoria(ExamCategory item)
        {
            ExamCategoryRepository.Delete(item);
        }

        public IEnumerable<Exam> GetExams()
        {
            return ExamRepository.GetAll();
        }

        public void AddExam(Exam item)
        {
            ExamRepository.Add(item);
        }

        public void DeleteExam(Exam item)
        {
            ExamRepository.Delete(item);
        }

        public Exam GetExam(Guid Id)
        {
            return ExamRepository.GetOne(Id);
        }

        public void UpdateExam(Exam item)
        {
            ExamRepository.Update(item);
        }


        public void UpdateCategory(ExamCategory item)
        {
            ExamCategoryRepository.Update(item);
        }

        public ExamCategory GetCategory(Guid Id)
        {
            return ExamCategoryRepository.GetOne(Id);
        }
    }
}
