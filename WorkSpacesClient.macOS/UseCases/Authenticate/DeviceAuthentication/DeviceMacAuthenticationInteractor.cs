/*
 * Adapts the shared device authentication interactor to macOS by making certificate chains trust
 * only a supplied set of roots. The constructor just passes its dependencies to the base class.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication;
using WorkSpacesClient.Common.UseCases.CommonInteractors;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor;
using System.Security.Cryptography.X509Certificates;

namespace WorkSpacesClient.macOS.UseCases.Authenticate.DeviceAuthentication;

public class DeviceMacAuthenticationInteractor : DeviceAuthenticationInteractor
{
    public DeviceMacAuthenticationInteractor(ISessionManager sessionManager,
        WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.AuthenticateInteractor authenticateInteractor, 
        ICertStoreGateway certStoreGateway):base(sessionManager, authenticateInteractor, certStoreGateway){}
    public override void AddTrustStore(X509Chain chain, X509Certificate2Collection extraStore)
    {
        Log.Verbose("Adding custom trust store for MacOS Device Auth");

        // A null chain is logged and left alone, so no roots are added.
        if (chain == null)
        {
            Log.Error("Failed to build chain (X509Chain.Build) for root certificate, chain is null");
            return;
        }

        // CustomRootTrust makes chain building treat only CustomTrustStore as trusted roots
        // instead of the system store, which is why extraStore's certificates are added there.
        chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
        chain.ChainPolicy.CustomTrustStore.AddRange(extraStore);
    }
}
