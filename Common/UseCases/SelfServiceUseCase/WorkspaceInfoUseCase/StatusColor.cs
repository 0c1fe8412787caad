/*
 * Colour class of a workspace state: available or not functioning.
 */
namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    public enum StatusColor
    {
        Available,
        NotFunctioning
    }
}
