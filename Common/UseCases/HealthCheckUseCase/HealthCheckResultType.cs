/*
 * Result states a health check can report, from idle and in progress through success, warnings and
 * protocol-specific failures.
 */
namespace WorkSpacesClient.Common.UseCases.HealthCheckUseCase
{
    public enum HealthCheckResultType
    {
        Idle,
        InProgress,
        Success,
        Warning,
        Failure,
        Unavailable,
        FailureWithTcp,
        FailureWithUdp,
        Healthy,
        PoorlyAffected,
        ServiceUnavailable
    }
}
