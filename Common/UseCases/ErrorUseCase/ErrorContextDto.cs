namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    // What went wrong and which ways out the error page offers.
    public class ErrorContextDto
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public bool CanRefresh { get; set; }

        public bool CanReconnect { get; set; }

        public bool IsNetworkError { get; set; }

        public bool IsInformational { get; set; }
    }
}
