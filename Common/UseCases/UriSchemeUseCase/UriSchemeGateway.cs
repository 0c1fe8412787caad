using System.Web;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.UriSchemeUseCase
{
    // workspaces://[user@]registrationcode[?code=...&state=...]
    public class UriSchemeGateway
    {
        private const string Scheme = "workspaces://";

        private readonly IStateManager _stateManager;

        public UriSchemeGateway(IStateManager stateManager)
        {
            _stateManager = stateManager;
        }

        public bool ShouldNotInterruptCurrentSession()
        {
            return _stateManager.WorkspaceAppStates[WorkspaceAppState.IN_ACTIVE_SESSION];
        }

        public bool TryParseUriScheme(string uri, out StartUpConfigDto dto)
        {
            dto = null;
            if (uri == null || !uri.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var parts = uri.Substring(Scheme.Length).Split('?', 2);
            var target = Uri.UnescapeDataString(parts[0].Trim('/'));
            var query = HttpUtility.ParseQueryString(parts.Length > 1 ? parts[1] : string.Empty);
            // Unescaping runs first, so %40 also splits. The last @ is used, so a user name may
            // itself contain @. A leading @ gives no user name.
            var at = target.LastIndexOf('@');
            dto = new StartUpConfigDto
            {
                UserName = at > 0 ? target.Substring(0, at) : null,
                RegCode = at >= 0 ? target.Substring(at + 1) : target,
                SsoAuthCode = query["code"],
                SsoState = query["state"]
            };
            if (dto.RegCode.Length == 0)
            {
                dto.RegCode = null;
            }
            // When false is returned after the prefix check, dto is still set.
            return dto.RegCode != null || dto.IsSsoResume();
        }
    }
}
