/*
 * Reports who a call runs as, for checking security settings: the identity WCF authenticated for
 * the caller and the Windows account the operation executes under. Impersonation is required, so
 * with Windows authentication the operation runs as the caller.
 */
using System;
using System.Text;
using Sylatro.ServiceContracts;
using System.ServiceModel;
using System.Security.Principal;
using Sylatro.BusinessLogic.BusinessComponents;
using Unity;
using System.ServiceModel.Activation;

namespace Sylatro.ServiceImplementation
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SylatroSecurityTest : ISylatroSecurityTest
    {
        [Dependency]
        public IUnityContainer Container { get; set; }

        private IBCExams _BCExams;
        [Dependency]
        public IBCExams BCExams
        {
            get { return _BCExams; }
            set { _BCExams = value; }
        }

        #region ISylatroSecurityTest Members
        [OperationBehavior(Impersonation=ImpersonationOption.Required)]
        public string GetStatus(string input)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            // ServiceSecurityContext is null when the binding applies no security, so the
            // unauthenticated branch is taken.
            if ( OperationContext.Current.ServiceSecurityContext != null)
            {
                result.AppendLine(String.Format("Authentication type {0}", OperationContext.Current.ServiceSecurityContext.PrimaryIdentity.AuthenticationType));
                result.AppendLine(String.Format(".Net user {0}", OperationContext.Current.ServiceSecurityContext.PrimaryIdentity.Name));
                result.AppendLine(String.Format(".Net Is authenticate {0}", OperationContext.Current.ServiceSecurityContext.PrimaryIdentity.IsAuthenticated));
                // For callers authenticated by non-Windows means, this identity is the anonymous
                // Windows identity and reports false.
                result.AppendLine(String.Format("Windows Is authenticate {0}", OperationContext.Current.ServiceSecurityContext.WindowsIdentity.IsAuthenticated));
            }
            else
            {
                result.AppendLine("UnAuthenticate");
            }
            // This is read after impersonation, so it shows the caller's account when impersonated
            // and otherwise the account the service runs under.
            result.AppendLine("Windows User : " + WindowsIdentity.GetCurrent().Name);
            return result.ToString();
        }

        #endregion
    }
}
