/*
 * Object context of the SkySchool model. Student is not self-tracking, so unlike
 * SylaTroLibraryEntities this context marks nothing when entities load.
 */
using System.Data.Entity.Core.Objects;

namespace Sylatro.BusinessEntities
{
    /// <summary>
    /// The SkySchool model (SkySchool.csdl/.ssdl/.msl).
    /// </summary>
    public class SkySchoolContainer : ObjectContext
    {
        public SkySchoolContainer()
            : base("name=SkySchoolContainer", "SkySchoolContainer")
        {
        }

        public ObjectSet<Student> Students => CreateObjectSet<Student>();
    }
}
