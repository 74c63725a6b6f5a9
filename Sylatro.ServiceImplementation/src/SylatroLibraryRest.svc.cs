/*
 * Serves the REST-facing server date string and exam category list, reading categories straight
 * from the injected exam component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sylatro.ServiceContracts;
using Sylatro.BusinessLogic.BusinessComponents;
using Unity;
using Infrastructure.Aspect.Services.Traslator;
using Sylatro.BusinessEntities;
using Sylatro.ServiceContracts.ServiceContracts;
using System.ServiceModel.Activation;

namespace Sylatro.ServiceImplementation
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SylatroLibraryRest : ISylatroLibraryRest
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
        #endregion

        #region ISylatroLibraryRest Members

        public String GetSystemDate()
        {
            // Uses the same format as the JSON service: full weekday, full month, two-digit day
            // and four-digit year, taken from server local time.
            return DateTime.Now.ToString("dddd, MMMM dd, yyyy");
        }
        
        public List<ExamCategory> ExamCategories()
        {  
            // Categories are returned as the business component gives them, without going through
            // the translator, copied into a new list.
            return BCExams.GetCategorias().ToList();
        }

           
        #endregion
    }
}
