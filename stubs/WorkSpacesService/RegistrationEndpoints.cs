// Stand-in for the WorkSpaces registration and customization services: registration codes → organisation,
// region, directory, sign-in method, remember-me policy and the client branding.
namespace WorkSpacesService
{
    public static class RegistrationEndpoints
    {
        public static void MapRegistrationEndpoints(this WebApplication app, ServiceData data)
        {
            var group = app.MapGroup("/registrations/{code}");

            group.MapGet("/", (string code) => WithRegistration(data, code, r =>
            {
                var region = data.Regions.FirstOrDefault(g => g.Name == r.Region);
                return Results.Ok(new
                {
                    registrationCode = r.Code,
                    organisationName = r.Organisation,
                    region = new { name = r.Region, endpointRegion = region?.EndpointRegion ?? r.Region, realm = region?.Realm ?? r.Region },
                    friendlyRegionName = region?.FriendlyName ?? r.Region,
                    directoryId = r.Directory,
                    rememberMeAllowed = r.RememberMeAllowed,
                });
            }));

            group.MapGet("/authentication-methods", (string code) =>
                WithRegistration(data, code, r => Results.Ok(new { directoryId = r.Directory, methods = r.SignIn.Split('+') })));

            group.MapGet("/branding", (string code, HttpRequest request) => WithRegistration(data, code, r =>
            {
                if (r.Branding == null)
                {
                    return Results.Ok(new { });
                }
                var logoUrl = r.Branding.Logo == null ? null
                    : $"{request.Scheme}://{request.Host}/registrations/{Uri.EscapeDataString(r.Code)}/logo";
                return Results.Ok(new
                {
                    deviceTypeOsx = new
                    {
                        logoUrl,
                        supportEmail = r.Branding.SupportEmail,
                        supportLink = r.Branding.SupportLink,
                        forgotPasswordLink = r.Branding.ForgotPasswordLink,
                        loginMessage = r.Branding.LoginMessage == null ? null : new Dictionary<string, string> { ["en_US"] = r.Branding.LoginMessage },
                    },
                });
            }));

            group.MapGet("/logo", (string code) => WithRegistration(data, code, r =>
                r.Branding?.Logo == null ? Results.NotFound() : Results.Bytes(Convert.FromBase64String(r.Branding.Logo), "image/png")));
        }

        public static RegistrationRecord FindRegistration(ServiceData data, string code)
        {
            return data.Registrations.FirstOrDefault(r => string.Equals(r.Code, code?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        private static IResult WithRegistration(ServiceData data, string code, Func<RegistrationRecord, IResult> answer)
        {
            var registration = FindRegistration(data, code);
            return registration == null
                ? Results.NotFound(new { error = "InvalidRegistrationCode", message = $"Registration code {code} is not valid." })
                : answer(registration);
        }
    }
}
