using System.Security.Cryptography.X509Certificates;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication
{
    public abstract class DeviceAuthenticationInteractor : IDeviceAuthenticationInteractor
    {
        protected readonly ISessionManager _sessionManager;
        protected readonly CommonInteractors.AuthenticateInteractor.AuthenticateInteractor _authenticateInteractor;
        protected readonly ICertStoreGateway _certStoreGateway;

        protected DeviceAuthenticationInteractor(ISessionManager sessionManager,
            CommonInteractors.AuthenticateInteractor.AuthenticateInteractor authenticateInteractor, ICertStoreGateway certStoreGateway)
        {
            _sessionManager = sessionManager;
            _authenticateInteractor = authenticateInteractor;
            _certStoreGateway = certStoreGateway;
        }

        public abstract void AddTrustStore(X509Chain chain, X509Certificate2Collection extraStore);
    }
}
