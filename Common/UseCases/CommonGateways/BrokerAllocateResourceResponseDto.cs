/*
 * An empty response type; it declares no fields to deserialize into.
 */
namespace WorkSpacesClient.Common.UseCases.CommonGateways
{
    public class BrokerAllocateResourceResponseDto
    {
    }
}
