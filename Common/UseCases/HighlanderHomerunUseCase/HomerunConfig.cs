/*
 * Options for the homerun flow; SkipUI is its only setting.
 */
namespace WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase
{
    public class HomerunConfig
    {
        public bool SkipUI { get; set; }
    }
}
