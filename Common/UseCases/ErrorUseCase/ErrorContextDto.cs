namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    public class ErrorContextDto
    {
    }
}
