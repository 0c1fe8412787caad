// Stand-in for the WorkSpaces web services: the health of a region's service and the internet connectivity probe.
namespace WorkSpacesService
{
    public static class HealthEndpoints
    {
        public static void MapHealthEndpoints(this WebApplication app, ServiceData data)
        {
            // Without a region: the service itself; with one: only the regions this service serves are healthy.
            app.MapGet("/health", (string region) =>
            {
                if (string.IsNullOrEmpty(region))
                {
                    return Results.Ok(new { status = "healthy" });
                }
                var record = data.Regions.FirstOrDefault(r => r.Name == region);
                return record == null
                    ? Results.NotFound(new { status = "unknown region", region })
                    : Results.Ok(new { status = "healthy", region = record.Name, friendlyName = record.FriendlyName });
            });
            app.MapGet("/connectivity", () => Results.NoContent());
        }
    }
}
