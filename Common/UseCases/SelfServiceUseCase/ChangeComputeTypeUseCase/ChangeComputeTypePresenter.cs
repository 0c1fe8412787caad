using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    public class ChangeComputeTypePresenter : PresenterBase<IChangeComputeTypePresenterOutput>, IChangeComputeTypePresenterInput
    {
        public void ChangeComputeType(string computeType)
        {
            throw new NotImplementedException();
        }

        public string GetShortComputeType(string computeType)
        {
            throw new NotImplementedException();
        }

        public string GetComputeTypeDescription(string computeType)
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
