using System.Collections.Generic;

namespace Infrastructure.Aspect.Inspectors
{
    public interface IMethodAuditService
    {
        void AddMethodAudit(MethodAudit audit);
        List<MethodAudit> GetAll();
        /// <summary>
        /// The mean, in milliseconds, of the span between the first and last audit of each
        /// Operation of that method; 0 without audits.
        /// </summary>
        double GetTimeAverage(string solution, string module, string className, string method);
    }
}
