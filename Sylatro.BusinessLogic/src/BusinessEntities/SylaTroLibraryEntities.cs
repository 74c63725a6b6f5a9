/*
 * Object context of the SylaTroLibrary model, opened through the SylaTroLibraryEntities connection
 * string. Each set property creates a new ObjectSet on every access.
 */
using System.Data.Entity.Core.Objects;

namespace Sylatro.BusinessEntities
{
    /// <summary>
    /// The SylaTroLibrary model (SylaTroLibrary.csdl/.ssdl/.msl); entities read from the store
    /// start Unchanged.
    /// </summary>
    public class SylaTroLibraryEntities : ObjectContext
    {
        public SylaTroLibraryEntities()
            : base("name=SylaTroLibraryEntities", "SylaTroLibraryEntities")
        {
            // Without this, a loaded entity's tracker would say Added and ApplyChanges would
            // insert the entity again. Kind and ChatMessage carry no tracker, so the cast gives
            // null and they are skipped.
            ObjectMaterialized += (sender, e) => (e.Entity as IObjectWithChangeTracker)?.MarkAsUnchanged();
        }

        public ObjectSet<Customer> Customers => CreateObjectSet<Customer>();
        public ObjectSet<ExamCategory> ExamCategories => CreateObjectSet<ExamCategory>();
        public ObjectSet<Exam> Exams => CreateObjectSet<Exam>();
        public ObjectSet<Kind> Kinds => CreateObjectSet<Kind>();
        public ObjectSet<ChatMessage> ChatMessages => CreateObjectSet<ChatMessage>();
    }
}
