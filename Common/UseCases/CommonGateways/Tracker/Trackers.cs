namespace WorkSpacesClient.Common.UseCases.CommonGateways.Tracker
{
    public static class LoginTimeTracker
    {
        public static void Stop()
        {
            throw new NotImplementedException();
        }
    }

    public class ConnectAttemptTracker
    {
    }
}
