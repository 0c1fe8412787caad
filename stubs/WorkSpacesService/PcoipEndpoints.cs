// Stand-in for the WorkSpaces PCoIP session broker: provisions a PCoIP session on the signed-in user's available
// workspace, on its host (ip, port, SNI from data.json) with a fresh connection tag and session id for each request.
namespace WorkSpacesService
{
    public static class PcoipEndpoints
    {
        public static void MapPcoipEndpoints(this WebApplication app, ServiceData data)
        {
            app.MapPost("/pcoip/sessions", (PcoipSessionRequest request) =>
            {
                var user = data.SessionUser(request?.SessionToken);
                if (user == null)
                {
                    return Results.Json(new { error = "INVALID_SESSION" }, statusCode: 401);
                }
                var host = data.PcoipHosts.FirstOrDefault(h => h.WorkspaceId == request.WorkspaceId);
                lock (data.Lock)
                {
                    var workspace = data.Workspaces.FirstOrDefault(w => w.WorkspaceId == request.WorkspaceId
                        && w.Directory == user.Directory && w.Username == user.Username);
                    if (workspace == null || host == null)
                    {
                        return Results.NotFound(new { error = "WORKSPACE_NOT_FOUND" });
                    }
                    workspace.Advance();
                    if (workspace.State != "AVAILABLE")
                    {
                        return Results.Conflict(new { error = $"WORKSPACE_{workspace.State}" });
                    }
                }
                return Results.Ok(new PcoipSession(host.Ip, host.Port, Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString(), host.Sni,
                    host.Ip.Contains(':') ? "IPv6" : "IPv4"));
            });
        }
    }

    public class PcoipHostRecord
    {
        public string WorkspaceId { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
        public string Sni { get; set; }
    }

    public record PcoipSessionRequest(string SessionToken, string WorkspaceId);

    public record PcoipSession(string Ip, int Port, string ConnectionTag, string SessionId, string Sni, string IpVersion);
}
