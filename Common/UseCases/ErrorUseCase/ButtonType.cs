/*
 * Restart is used when the error page can refresh; otherwise None.
 */
namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    public enum ButtonType
    {
        None,
        Restart
    }
}
