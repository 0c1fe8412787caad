// Stand-in for the WorkSpaces web services: a small JSON API on 127.0.0.1 that serves exactly the requests the
// client's gateways send, computed from data.json beside it, with its state kept in memory while it runs.
using WorkSpacesService;

ServiceHost.Build(args).Run();
