using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Runtime.Serialization;

namespace Sylatro.BusinessEntities
{
    [System.Flags]
    public enum ObjectState
    {
        Unchanged = 0x1,
        Added = 0x2,
        Modified = 0x4,
        Deleted = 0x8
    }

    /// <summary>
    /// The state an entity carries with it between tiers; a new entity starts as Added.
    /// </summary>
    [DataContract]
    public class ObjectChangeTracker
    {
        [DataMember]
        public ObjectState State { get; set; } = ObjectState.Added;
    }

    public interface IObjectWithChangeTracker
    {
        ObjectChangeTracker ChangeTracker { get; }
    }

    /// <summary>
    /// Base of the self-tracking entities; the tracker is made on first use, also after
    /// deserialization, which runs no constructor.
    /// </summary>
    [DataContract]
    public abstract class SelfTrackingEntity : IObjectWithChangeTracker
    {
        private ObjectChangeTracker _changeTracker;
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get { return _changeTracker ?? (_changeTracker = new ObjectChangeTracker()); }
            set { _changeTracker = value; }
        }
    }

    public static class ObjectWithChangeTrackerExtensions
    {
        public static void MarkAsUnchanged(this IObjectWithChangeTracker item)
        {
            item.ChangeTracker.State = ObjectState.Unchanged;
        }

        public static void MarkAsModified(this IObjectWithChangeTracker item)
        {
            item.ChangeTracker.State = ObjectState.Modified;
        }

        /// <summary>
        /// Attaches, adds or deletes the entity in the set as its tracked state says.
        /// </summary>
        public static void ApplyChanges<T>(this ObjectSet<T> set, T item) where T : class, IObjectWithChangeTracker
        {
            if (item.ChangeTracker.State == ObjectState.Added)
            {
                set.AddObject(item);
                return;
            }
            set.Attach(item);
            if (item.ChangeTracker.State == ObjectState.Deleted)
                set.DeleteObject(item);
            else if (item.ChangeTracker.State == ObjectState.Modified)
                set.Context.ObjectStateManager.ChangeObjectState(item, EntityState.Modified);
        }
    }
}
