using System;

namespace Sylatro.BusinessEntities
{
    /// <summary>
    /// A plain class: the data access block maps each of its properties to a column of Kinds.
    /// </summary>
    public class Kind
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
