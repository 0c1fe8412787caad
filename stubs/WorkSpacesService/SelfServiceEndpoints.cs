// Stand-in for the WorkSpaces broker's self-service actions (PerformResourceAction): the details of the signed-in user's
// workspace, and restart, rebuild, compute type, disk size, running mode and session end applied to the workspaces in memory.
namespace WorkSpacesService
{
    public static class SelfServiceEndpoints
    {
        private static readonly string[] RunningModes = { "ALWAYS_ON", "AUTO_STOP" };

        public static void MapSelfServiceEndpoints(this WebApplication app, ServiceData data)
        {
            app.MapPost("/selfservice/describe", (SelfServiceRequest request) =>
                WithWorkspace(data, request, workspace => Results.Ok(Details(data, workspace))));

            app.MapPost("/selfservice/action", (SelfServiceRequest request) =>
                WithWorkspace(data, request, workspace => Perform(data, workspace, request)));
        }

        private static IResult Perform(ServiceData data, WorkspaceRecord workspace, SelfServiceRequest request)
        {
            if (workspace.State != "AVAILABLE")
            {
                return Refuse(409, "INVALID_STATE", $"The workspace is {workspace.State}");
            }
            switch (request.Action)
            {
                case "REBOOT":
                    Transition(workspace, "REBOOTING", data.SelfService.RebootSeconds);
                    break;
                case "REBUILD":
                    Transition(workspace, "REBUILDING");
                    break;
                case "MODIFY_COMPUTE_TYPE":
                    if (request.ComputeType == workspace.ComputeType || data.SelfService.ComputeTypes.All(c => c.Name != request.ComputeType))
                    {
                        return Refuse(400, "INVALID_PARAMETER", $"The compute type {request.ComputeType} can't be chosen");
                    }
                    workspace.ComputeType = request.ComputeType;
                    Transition(workspace, "MODIFYING");
                    break;
                case "MODIFY_VOLUME_SIZE":
                    var root = request.RootVolumeSizeGib ?? workspace.RootVolumeGiB;
                    var user = request.UserVolumeSizeGib ?? workspace.UserVolumeGiB;
                    if (root < workspace.RootVolumeGiB || user < workspace.UserVolumeGiB || (root == workspace.RootVolumeGiB && user == workspace.UserVolumeGiB)
                        || !ValidVolumes(root, user))
                    {
                        return Refuse(400, "INVALID_PARAMETER", $"Volumes of {root} GiB (root) and {user} GiB (user) can't be chosen");
                    }
                    workspace.RootVolumeGiB = root;
                    workspace.UserVolumeGiB = user;
                    Transition(workspace, "MODIFYING");
                    break;
                case "MODIFY_RUNNING_MODE":
                    if (request.RunningMode == workspace.RunningMode || !RunningModes.Contains(request.RunningMode))
                    {
                        return Refuse(400, "INVALID_PARAMETER", $"The running mode {request.RunningMode} can't be chosen");
                    }
                    workspace.RunningMode = request.RunningMode;
                    Transition(workspace, "MODIFYING");
                    break;
                case "TERMINATE_SESSION":
                    // The streaming session ends with the sign-in; a workspace that stops when unused stops now.
                    data.Auth.Sessions.TryRemove(request.SessionToken, out _);
                    if (workspace.RunningMode == "AUTO_STOP")
                    {
                        workspace.State = "STOPPED";
                    }
                    break;
                default:
                    return Refuse(400, "INVALID_PARAMETER", $"Unknown action {request.Action}");
            }
            return Results.Ok(Details(data, workspace));
        }

        // Root 80 GiB goes with a user volume of 10, 50 or 100 GiB; a root of 175 to 2000 GiB with a user volume of 100 to 2000 GiB.
        private static bool ValidVolumes(int root, int user) =>
            root == 80 ? user is 10 or 50 or 100 : root is >= 175 and <= 2000 && user is >= 100 and <= 2000;

        // The workspace is busy until the change is done (as long as it takes to start, unless given).
        private static void Transition(WorkspaceRecord workspace, string state, int? seconds = null)
        {
            workspace.State = state;
            workspace.ReadyAt = DateTime.UtcNow.AddSeconds(seconds ?? workspace.StartSeconds);
        }

        private static IResult WithWorkspace(ServiceData data, SelfServiceRequest request, Func<WorkspaceRecord, IResult> answer)
        {
            var user = data.SessionUser(request?.SessionToken);
            if (user == null)
            {
                return Refuse(401, "INVALID_SESSION", "Sign in again");
            }
            lock (data.Lock)
            {
                var workspace = data.Workspaces.FirstOrDefault(w => w.WorkspaceId == request.WorkspaceId
                    && w.Directory == user.Directory && w.Username == user.Username);
                if (workspace == null)
                {
                    return Refuse(404, "WORKSPACE_NOT_FOUND", $"No workspace {request.WorkspaceId} for {user.Username}");
                }
                workspace.Advance();
                return answer(workspace);
            }
        }

        private static object Details(ServiceData data, WorkspaceRecord workspace)
        {
            var host = data.SelfService.Hosts.FirstOrDefault(h => h.WorkspaceId == workspace.WorkspaceId);
            return new
            {
                resourceId = workspace.WorkspaceId,
                resourceName = host?.ComputerName,
                resourceType = "WORKSPACE",
                state = workspace.State,
                computeType = workspace.ComputeType,
                runningMode = workspace.RunningMode,
                rootVolumeSizeGib = workspace.RootVolumeGiB,
                userVolumeSizeGib = workspace.UserVolumeGiB,
                ipAddress = host?.IpAddress,
                ipv6Address = host?.Ipv6Address,
                computeTypes = data.SelfService.ComputeTypes,
            };
        }

        private static IResult Refuse(int status, string error, string message) => Results.Json(new { error, message }, statusCode: status);
    }

    public record SelfServiceRequest(string SessionToken, string WorkspaceId, string Action, string ComputeType, string RunningMode,
        int? RootVolumeSizeGib, int? UserVolumeSizeGib);

    public class SelfServiceRecord
    {
        public int RebootSeconds { get; set; }
        public List<ComputeTypeRecord> ComputeTypes { get; set; } = new List<ComputeTypeRecord>();
        public List<WorkspaceHostRecord> Hosts { get; set; } = new List<WorkspaceHostRecord>();
    }

    public class ComputeTypeRecord
    {
        public string Name { get; set; }
        public int Vcpu { get; set; }
        public int MemoryGib { get; set; }
    }

    public class WorkspaceHostRecord
    {
        public string WorkspaceId { get; set; }
        public string ComputerName { get; set; }
        public string IpAddress { get; set; }
        public string Ipv6Address { get; set; }
    }
}
