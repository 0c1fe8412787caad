namespace WorkSpacesClient.Common.UseCases.SendFeedbackUseCase
{
    public class SendFeedbackInteractor
    {
        public string GetEmailLaunchString(string emailAddress)
        {
            throw new NotImplementedException();
        }
    }
}
