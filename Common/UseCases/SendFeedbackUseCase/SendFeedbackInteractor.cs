using WorkSpacesClient.Common.Services.Localization;

namespace WorkSpacesClient.Common.UseCases.SendFeedbackUseCase
{
    public class SendFeedbackInteractor
    {
        public const string DefaultFeedbackAddress = "workspaces-feedback@example.com";

        // A mailto: URL to the given address (the client's feedback address when there is none) with a subject naming the client.
        public string GetEmailLaunchString(string emailAddress)
        {
            var address = string.IsNullOrWhiteSpace(emailAddress) ? DefaultFeedbackAddress : emailAddress.Trim();
            return $"mailto:{address}?subject={Uri.EscapeDataString(LocalizedStrings.FEEDBACK_EMAIL_SUBJECT)}";
        }
    }
}
