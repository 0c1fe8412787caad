/*
 * A presenter that carries a HomerunConfig in a settable property, assigned by whoever creates it.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase
{
    public class HighlanderHomerunPresenter : PresenterBase<IHighlanderHomerunPresenterOutput>, IHighlanderHomerunPresenterInput
    {
        public HomerunConfig startUpConfigDto { get; set; }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
