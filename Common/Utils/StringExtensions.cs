/*
 * Copies a string into a SecureString that is then made read-only. A null string gives an empty
 * one.
 */
using System.Security;

namespace WorkSpacesClient.Common.Utils
{
    public static class StringExtensions
    {
        public static SecureString ToSecureString(this string value)
        {
            var secure = new SecureString();
            foreach (var character in value ?? string.Empty)
            {
                secure.AppendChar(character);
            }
            secure.MakeReadOnly();
            return secure;
        }
    }
}
