// Stand-in for the WorkSpaces workspace service: the signed-in user's workspaces (state, protocol, compute type, running mode,
// volumes in data.json) and start/resume, which wakes a stopped workspace and allocates a DCV session on one that is available.
namespace WorkSpacesService
{
    public static class WorkspacesEndpoints
    {
        public static void MapWorkspacesEndpoints(this WebApplication app, ServiceData data)
        {
            app.MapPost("/workspaces/start", (WorkspaceRequest request) => WithUser(data, request, (workspaces, user) =>
            {
                var workspace = workspaces.FirstOrDefault();
                if (workspace == null)
                {
                    return Results.NotFound(new { error = "WORKSPACE_NOT_FOUND" });
                }
                lock (data.Lock)
                {
                    workspace.Advance();
                    if (workspace.State == "STOPPED")
                    {
                        workspace.State = "STARTING";
                        workspace.ReadyAt = DateTime.UtcNow.AddSeconds(workspace.StartSeconds);
                    }
                    if (workspace.State != "AVAILABLE")
                    {
                        return Results.Ok(new WorkspaceSession(Describe(workspace), null));
                    }
                }
                var dcv = workspace.Protocol == "WSP"
                    ? new DcvSession(Guid.NewGuid().ToString(), $"{{\"username\":\"{user}\",\"token\":\"{Guid.NewGuid():N}\"}}",
                        Guid.NewGuid().ToString("N"), workspace.GatewayHost, workspace.GatewayPort, workspace.Transport)
                    : null;
                return Results.Ok(new WorkspaceSession(Describe(workspace), dcv));
            }));
        }

        private static IResult WithUser(ServiceData data, WorkspaceRequest request, Func<List<WorkspaceRecord>, string, IResult> answer)
        {
            var user = data.SessionUser(request?.SessionToken);
            if (user == null)
            {
                return Results.Json(new { error = "INVALID_SESSION" }, statusCode: 401);
            }
            List<WorkspaceRecord> workspaces;
            lock (data.Lock)
            {
                workspaces = data.Workspaces.Where(w => w.Directory == user.Directory && w.Username == user.Username).ToList();
                workspaces.ForEach(w => w.Advance());
            }
            return answer(workspaces, user.Username);
        }

        private static WorkspaceInfo Describe(WorkspaceRecord w) =>
            new WorkspaceInfo(w.WorkspaceId, w.State, w.Protocol);
    }

    public class WorkspaceRecord
    {
        public string WorkspaceId { get; set; }
        public string Directory { get; set; }
        public string Username { get; set; }
        public string State { get; set; }
        public string Protocol { get; set; }
        public string ComputeType { get; set; }
        public string RunningMode { get; set; }
        public int RootVolumeGiB { get; set; }
        public int UserVolumeGiB { get; set; }
        public int StartSeconds { get; set; }
        public string GatewayHost { get; set; }
        public int GatewayPort { get; set; }
        public string Transport { get; set; }
        public DateTime? ReadyAt { get; set; }

        // A starting (or rebooting) workspace becomes available once its start time has passed.
        public void Advance()
        {
            if (ReadyAt is { } readyAt && DateTime.UtcNow >= readyAt)
            {
                State = "AVAILABLE";
                ReadyAt = null;
            }
        }
    }

    public record WorkspaceRequest(string SessionToken);

    public record WorkspaceInfo(string WorkspaceId, string State, string Protocol);

    public record DcvSession(string SessionId, string AuthBlob, string GatewayToken, string GatewayHost, int Port, string Transport);

    public record WorkspaceSession(WorkspaceInfo Workspace, DcvSession Dcv);
}
