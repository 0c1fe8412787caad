// Stand-in for the WorkSpaces authentication services: the SSO identity provider's sign-in page with its auth-code
// exchange, the web login page (WarpDrive), the device-certificate check and session tokens, checked against the users and
// passwords and the trusted device roots of each directory.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace WorkSpacesService
{
    public record SignInAttempt(RegistrationRecord Registration, DateTime Expires);

    public record AuthCode(string State, UserRecord User);

    public class DeviceTrustRecord
    {
        public string Directory { get; set; }
        public string RootCertificate { get; set; }
    }

    public class AuthState
    {
        public ConcurrentDictionary<string, RegistrationRecord> Nonces { get; } = new();
        public ConcurrentDictionary<string, SignInAttempt> Attempts { get; } = new();
        public ConcurrentDictionary<string, AuthCode> Codes { get; } = new();
        public ConcurrentDictionary<string, UserRecord> Sessions { get; } = new();
    }

    public static class AuthEndpoints
    {
        public const int SignInPageLifetimeSeconds = 300;

        public static void MapAuthEndpoints(this WebApplication app, ServiceData data)
        {
            app.MapPost("/auth/sso/start", (SsoStartRequest request, HttpRequest http) =>
            {
                var registration = RegistrationEndpoints.FindRegistration(data, request?.RegistrationCode);
                if (registration == null)
                {
                    return Results.NotFound(new { error = "InvalidRegistrationCode" });
                }
                if (!Offers(registration, "SSO"))
                {
                    return Results.BadRequest(new { error = "SsoNotEnabled" });
                }
                var state = NewSecret();
                data.Auth.Attempts[state] = new SignInAttempt(registration, DateTime.UtcNow.AddSeconds(SignInPageLifetimeSeconds));
                return Results.Ok(new { url = $"{http.Scheme}://{http.Host}/auth/sso/login?state={state}", state, expiresIn = SignInPageLifetimeSeconds });
            });

            app.MapGet("/auth/sso/login", (string state) => FindAttempt(data, state) == null
                ? Page("This sign-in link has expired. Start the sign-in again from WorkSpaces.", HttpStatusCode.BadRequest)
                : Page(LoginForm("/auth/sso/login", "state", state, null)));

            app.MapPost("/auth/sso/login", async (HttpRequest http) =>
            {
                var form = await http.ReadFormAsync();
                var state = (string)form["state"];
                var attempt = FindAttempt(data, state);
                if (attempt == null)
                {
                    return Page("This sign-in link has expired. Start the sign-in again from WorkSpaces.", HttpStatusCode.BadRequest);
                }
                var user = FindUser(data, attempt.Registration, form["username"], form["password"]);
                if (user == null)
                {
                    return Page(LoginForm("/auth/sso/login", "state", state, "Incorrect user name or password."), HttpStatusCode.Unauthorized);
                }
                data.Auth.Attempts.TryRemove(state, out _);
                var code = NewSecret();
                data.Auth.Codes[code] = new AuthCode(state, user);
                return Results.Redirect($"workspaces://{Uri.EscapeDataString(user.Username)}@{Uri.EscapeDataString(attempt.Registration.Code)}?code={code}&state={state}");
            });

            app.MapGet("/auth/web/login", (string registrationCode) =>
            {
                var registration = RegistrationEndpoints.FindRegistration(data, registrationCode);
                return registration == null || !Offers(registration, "WarpDrive")
                    ? Page("Unknown registration.", HttpStatusCode.NotFound)
                    : Page(LoginForm("/auth/web/login", "registrationCode", registration.Code, null) + BridgeScript);
            });

            app.MapPost("/auth/web/login", async (HttpRequest http) =>
            {
                var form = await http.ReadFormAsync();
                var registration = RegistrationEndpoints.FindRegistration(data, form["registrationCode"]);
                var user = registration != null && Offers(registration, "WarpDrive") ? FindUser(data, registration, form["username"], form["password"]) : null;
                if (user == null)
                {
                    return Page(LoginForm("/auth/web/login", "registrationCode", form["registrationCode"], "Incorrect user name or password.") + BridgeScript,
                        HttpStatusCode.Unauthorized);
                }
                var code = NewSecret();
                data.Auth.Codes[code] = new AuthCode(null, user);
                return Results.Redirect($"/auth/web/complete?code={code}");
            });

            app.MapGet("/auth/web/complete", () => Page("Signed in. You can return to WorkSpaces."));

            app.MapPost("/auth/device/challenge", (DeviceChallengeRequest request) =>
            {
                var registration = RegistrationEndpoints.FindRegistration(data, request?.RegistrationCode);
                if (registration == null || !Offers(registration, "Device"))
                {
                    return Results.NotFound(new { error = "DeviceAuthenticationNotEnabled" });
                }
                var nonce = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
                data.Auth.Nonces[nonce] = registration;
                return Results.Ok(new { nonce, rootCertificates = TrustedRoots(data, registration).Select(r => Convert.ToBase64String(r.RawData)) });
            });

            // The nonce must come back in a CMS message (content attached) made with a certificate that chains to a trusted root
            // of the directory. The CMS signature itself is not checked: the CMS reader is not in the web framework's reference pack.
            app.MapPost("/auth/device/verify", (DeviceVerifyRequest request) =>
            {
                if (request?.Nonce == null || !data.Auth.Nonces.TryRemove(request.Nonce, out var registration) || registration.Code != request.RegistrationCode)
                {
                    return Results.Json(new { error = "InvalidNonce" }, statusCode: 401);
                }
                try
                {
                    var certificate = X509CertificateLoader.LoadCertificate(Convert.FromBase64String(request.Certificate));
                    using var chain = new X509Chain();
                    chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    chain.ChainPolicy.CustomTrustStore.AddRange(TrustedRoots(data, registration).ToArray());
                    if (Convert.FromBase64String(request.Signature).AsSpan().IndexOf(Convert.FromBase64String(request.Nonce)) >= 0 && chain.Build(certificate))
                    {
                        return Results.Ok(new { trusted = true });
                    }
                }
                catch (Exception e) when (e is CryptographicException || e is FormatException)
                {
                }
                return Results.Json(new { error = "DeviceNotTrusted" }, statusCode: 403);
            });

            app.MapPost("/auth/token", (TokenRequest request) =>
                request?.Code != null && data.Auth.Codes.TryRemove(request.Code, out var code) && code.State == request.State
                    ? NewSession(data, code.User)
                    : Results.Json(new { error = "InvalidGrant" }, statusCode: 401));

            app.MapPost("/auth/session/renew", (RenewRequest request) =>
                request?.SessionToken != null && data.Auth.Sessions.TryRemove(request.SessionToken, out var user)
                    ? NewSession(data, user)
                    : Results.Json(new { error = "SessionExpired" }, statusCode: 401));
        }

        public static UserRecord SessionUser(this ServiceData data, string sessionToken)
        {
            return sessionToken != null && data.Auth.Sessions.TryGetValue(sessionToken, out var user) ? user : null;
        }

        private static bool Offers(RegistrationRecord registration, string method) => registration.SignIn.Split('+').Contains(method);

        private static IEnumerable<X509Certificate2> TrustedRoots(ServiceData data, RegistrationRecord registration)
        {
            return data.DeviceTrust.Where(t => t.Directory == registration.Directory)
                .Select(t => X509CertificateLoader.LoadCertificate(Convert.FromBase64String(t.RootCertificate)));
        }

        private const string BridgeScript =
            "<script>window.webkit.messageHandlers.nativeBridge.postMessage('{\"event\":\"pageLoaded\"}');</script>";

        private static SignInAttempt FindAttempt(ServiceData data, string state)
        {
            return state != null && data.Auth.Attempts.TryGetValue(state, out var attempt) && attempt.Expires > DateTime.UtcNow ? attempt : null;
        }

        private static UserRecord FindUser(ServiceData data, RegistrationRecord registration, string username, string password)
        {
            return data.Users.FirstOrDefault(u => u.Directory == registration.Directory
                && string.Equals(u.Username, username?.Trim(), StringComparison.OrdinalIgnoreCase) && u.Password == password);
        }

        private static IResult NewSession(ServiceData data, UserRecord user)
        {
            var token = NewSecret();
            data.Auth.Sessions[token] = user;
            return Results.Ok(new { sessionToken = token, userName = user.Username, directoryId = user.Directory });
        }

        private static string NewSecret() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

        private static string LoginForm(string action, string hiddenName, string hiddenValue, string error)
        {
            return $"<form method=\"post\" action=\"{action}\"><input type=\"hidden\" name=\"{hiddenName}\" value=\"{WebUtility.HtmlEncode(hiddenValue)}\">"
                + (error == null ? "" : $"<p class=\"error\">{error}</p>")
                + "<input name=\"username\"><input name=\"password\" type=\"password\"><button type=\"submit\">Sign in</button></form>";
        }

        private static IResult Page(string body, HttpStatusCode status = HttpStatusCode.OK)
        {
            return Results.Content($"<!DOCTYPE html><html><body>{body}</body></html>", "text/html", statusCode: (int)status);
        }
    }

    public record SsoStartRequest(string RegistrationCode);

    public record DeviceChallengeRequest(string RegistrationCode);

    public record DeviceVerifyRequest(string RegistrationCode, string Nonce, string Certificate, string Signature);

    public record TokenRequest(string Code, string State);

    public record RenewRequest(string SessionToken);
}
