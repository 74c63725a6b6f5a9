/*
 * In-memory audit store in which each method locks the list itself, so adds, copies and averages
 * never overlap.
 */
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Aspect.Inspectors
{
    /// <summary>
    /// Keeps the audits for the life of the process; registered as a singleton.
    /// </summary>
    public class MethodAuditService : IMethodAuditService
    {
        private readonly List<MethodAudit> audits = new List<MethodAudit>();

        public void AddMethodAudit(MethodAudit audit)
        {
            lock (audits) audits.Add(audit);
        }

        public List<MethodAudit> GetAll()
        {
            // Returns a copy, so callers can enumerate it while other threads add.
            lock (audits) return audits.ToList();
        }

        public double GetTimeAverage(string solution, string module, string className, string method)
        {
            lock (audits)
            {
                // Gives one span per Operation, the latest Created minus the earliest. For
                // example, audits at 0 ms and 250 ms give 250, a lone audit gives 0, and the two
                // spans average to 125.
                var spans = (from a in audits
                             where a.Solution == solution && a.Module == module && a.ClassName == className && a.Method == method
                             group a by a.Operation into operation
                             select (operation.Max(a => a.Created) - operation.Min(a => a.Created)).TotalMilliseconds).ToList();
                return spans.Count == 0 ? 0 : spans.Average();
            }
        }
    }
}
