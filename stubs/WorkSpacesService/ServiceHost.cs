// Stand-in for the WorkSpaces web services: builds the web application and maps each group of endpoints.
namespace WorkSpacesService
{
    public static class ServiceHost
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public static WebApplication Build(string[] args, string dataFile = null)
        {
            var builder = WebApplication.CreateSlimBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls(DefaultUrl);
            }
            builder.Logging.ClearProviders();
            var data = ServiceData.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"));

            var app = builder.Build();
            app.MapPcoipEndpoints(data);
            app.MapRegistrationEndpoints(data);
            app.MapUpdateEndpoints(data);
            app.MapHealthEndpoints(data);
            app.ListenOnStreamingPort();
            app.MapAuthEndpoints(data);
            app.MapSelfServiceEndpoints(data);
            app.MapWorkspacesEndpoints(data);
            app.MapLogEndpoints();
            return app;
        }
    }
}
