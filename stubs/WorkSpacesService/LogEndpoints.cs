// Stand-in for the WorkSpaces diagnostic-log upload service: keeps each uploaded client log in uploaded-logs/<device id>/ beside the program.
namespace WorkSpacesService
{
    public record LogUploadRequest(string DeviceId, string FileName, string Content);

    public static class LogEndpoints
    {
        public const string FolderName = "uploaded-logs";

        public static void MapLogEndpoints(this WebApplication app)
        {
            app.MapPost("/logs/upload", (LogUploadRequest request) =>
            {
                if (string.IsNullOrWhiteSpace(request.DeviceId) || string.IsNullOrWhiteSpace(request.FileName) || request.Content == null)
                {
                    return Results.BadRequest(new { error = "INVALID_PARAMETER" });
                }
                var folder = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, FolderName, Path.GetFileName(request.DeviceId)));
                File.WriteAllText(Path.Combine(folder.FullName, Path.GetFileName(request.FileName)), request.Content);
                return Results.NoContent();
            });
        }
    }
}
