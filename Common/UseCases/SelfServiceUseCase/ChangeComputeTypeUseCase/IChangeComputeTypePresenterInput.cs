/*
 * Calls the compute-type view makes: request a change to a named type, and get a type's short name
 * or description.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    public interface IChangeComputeTypePresenterInput : IPresenterInputBase
    {
        void ChangeComputeType(string computeType);
        string GetShortComputeType(string computeType);
        string GetComputeTypeDescription(string computeType);
    }
}
