/*
 * Declares storing, retrieving and deleting protected string values by key, with Retrieve also
 * taking a stored token.
 */
namespace WorkSpacesClient.Common.Helpers
{
    public interface ISecureDataProtector
    {
        string Store(string key, string value);

        string Retrieve(string key, string storedToken);

        void Delete(string key);
    }
}
