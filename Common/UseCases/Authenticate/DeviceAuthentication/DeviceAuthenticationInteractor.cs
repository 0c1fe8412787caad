/*
 * Runs a two-request challenge. It fetches a nonce and trusted roots, picks a device certificate
 * that chains to one of those roots, signs the decoded nonce with it, and posts the certificate
 * and signature back. Subclasses supply how roots enter chain building through AddTrustStore, and
 * the gateway supplies certificates, signing and an optional elliptic-curve chain path. Finding no
 * certificate, or getting no signature, ends in AuthenticateException.
 */
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor;

namespace WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication
{
    // Proves that this device holds a certificate issued under one of the directory's trusted roots by signing the service's nonce.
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

        /// <summary>
        /// Called once for each candidate with the challenge's roots; how the subclass adds them
        /// decides which certificates pass.
        /// </summary>
        public abstract void AddTrustStore(X509Chain chain, X509Certificate2Collection extraStore);

        public async Task AuthenticateAsync()
        {
            // The same registration code goes into both requests.
            var registrationCode = _authenticateInteractor.RegistrationCode;
            var challenge = await _authenticateInteractor.PostAsync("auth/device/challenge",
                new JObject { ["registrationCode"] = registrationCode }).ConfigureAwait(true);
            // Each root arrives as Base64 text of encoded certificate bytes and is loaded into the
            // collection used for matching.
            var roots = new X509Certificate2Collection(challenge["rootCertificates"]
                .Select(r => X509CertificateLoader.LoadCertificate(Convert.FromBase64String((string)r))).ToArray());
            // ToList enumerates the gateway once, so the list can be counted for the log and then
            // walked.
            var certificates = _certStoreGateway.GetCertificates(CertType.Device).ToList();
            Log.Info("{0} device certificates, {1} trusted roots", certificates.Count, roots.Count);
            var device = FindDeviceCertificate(certificates, roots)
                ?? throw new AuthenticateException(null, "No device certificate issued under a trusted root");
            // The nonce is signed as decoded bytes but sent back as the original Base64 string.
            var nonce = (string)challenge["nonce"];
            var signature = _certStoreGateway.Sign(device, Convert.FromBase64String(nonce))
                ?? throw new AuthenticateException(null, "The device certificate could not sign the nonce");
            // The response isn't read; DeviceAuthenticationPresenter treats completion without an
            // exception as success.
            await _authenticateInteractor.PostAsync("auth/device/verify", new JObject
            {
                ["registrationCode"] = registrationCode,
                ["nonce"] = nonce,
                ["certificate"] = Convert.ToBase64String(device.RawData),
                ["signature"] = Convert.ToBase64String(signature)
            }).ConfigureAwait(true);
        }

        private X509Certificate2 FindDeviceCertificate(List<X509Certificate2> certificates, X509Certificate2Collection roots)
        {
            // Gateways that handle elliptic-curve keys separately try their own chain builder
            // first; a null result falls through to the X509Chain loop.
            if (_certStoreGateway.ShouldSeparateEllipticCurveHandling)
            {
                var ellipticCurveChain = _certStoreGateway.BuildEllipticCurveChain(certificates, roots);
                if (ellipticCurveChain != null)
                {
                    return ellipticCurveChain.First();
                }
            }
            foreach (var certificate in certificates)
            {
                // A fresh chain for each candidate, disposed at the end of each iteration, so no
                // state carries between attempts.
                using var chain = new X509Chain();
                // Revocation isn't consulted, so only the path to a root counts.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                AddTrustStore(chain, roots);
                // The first certificate in the gateway's order whose chain builds is returned, and
                // later ones aren't tried.
                if (chain.Build(certificate))
                {
                    return certificate;
                }
            }
            return null;
        }
    }
}
