/*
 * Display data for the session-ended page; the presenter sets title, message, user name,
 * description and links, leaving the spinner and hide-reconnect flags false.
 */
namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    public class SessionEndedDto
    {
        public string Title { get; set; }

        public string LocalizedMessage { get; set; }

        public string UserName { get; set; }

        public string CustomDescription { get; set; }

        public bool ShouldShowSpinner { get; set; }

        public bool ShouldShowLinks { get; set; }

        public bool ShouldHideReconnectButton { get; set; }
    }
}
