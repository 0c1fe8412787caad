/*
 * Stores, reads and deletes UTF-8 strings as generic-password Keychain items that are identified
 * by a fixed service prefix plus the key, with the key as account name.
 */
using Security;
using System;
using Foundation;
using WorkSpacesClient.Common.Helpers;

namespace WorkSpacesClient.macOS.Util
{
    public class SecureDataProtector : ISecureDataProtector
    {
        private const string KeychainServicePrefix = "com.amazon.workspaces.";

        /// <summary>
        /// Adds a new item, or overwrites the data of an existing one, and returns the key itself
        /// as the token for later retrieval.
        /// </summary>
        public string Store(string key, string value)
        {
            var service = KeychainServicePrefix + key;

            using (var data = NSData.FromString(value, NSStringEncoding.UTF8))
            using (var record = new SecRecord(SecKind.GenericPassword)
            {
                Service = service,
                Account = key,
                ValueData = data,
                Accessible = SecAccessible.Always
            })
            {
                var status = SecKeyChain.Add(record);

                // When an item for this service and account already exists, only its data is
                // replaced; its other attributes stay as they are.
                if (status == SecStatusCode.DuplicateItem)
                {
                    using (var query = new SecRecord(SecKind.GenericPassword)
                    {
                        Service = service,
                        Account = key
                    })
                    using (var update = new SecRecord
                    {
                        ValueData = data
                    })
                    {
                        status = SecKeyChain.Update(query, update);
                    }
                }

                // Any status other than success, whether from the add or from the update, becomes
                // an InvalidOperationException.
                if (status != SecStatusCode.Success)
                {
                    throw new InvalidOperationException(
                        $"Failed to store '{key}' in macOS Keychain. Status: {status}");
                }

                return key;
            }
        }

        /// <summary>
        /// Returns the stored string, returns null when no item exists, and throws for any other
        /// Keychain status.
        /// </summary>
        public string? Retrieve(string key, string storedToken)
        {
            var service = KeychainServicePrefix + key;

            using (var record = new SecRecord(SecKind.GenericPassword)
            {
                Service = service,
                Account = key
            })
            using (var data = SecKeyChain.QueryAsData(record, false, out var status))
            {
                if (status == SecStatusCode.Success && data != null)
                {
                    using (var str = NSString.FromData(data, NSStringEncoding.UTF8))
                    {
                        // str should never be nil because the only way for NSString.FromData
                        // to return nil is if the encoding isn't supported to decode the data
                        if (str == null) 
                            throw new InvalidOperationException($"Failed to decode Keychain data for '{key}' as UTF-8.");
                        return str;
                    }
                }

                if (status == SecStatusCode.ItemNotFound)
                {
                    return null;
                }

                throw new InvalidOperationException(
                    $"Failed to retrieve '{key}' from macOS Keychain. Status: {status}");
            }
        }

        /// <summary>
        /// A missing item counts as success, so deleting the same key twice does not throw.
        /// </summary>
        public void Delete(string key)
        {
            var service = KeychainServicePrefix + key;

            using (var record = new SecRecord(SecKind.GenericPassword)
            {
                Service = service,
                Account = key
            })
            {
                var status = SecKeyChain.Remove(record);

                if (status != SecStatusCode.Success && status != SecStatusCode.ItemNotFound)
                {
                    throw new InvalidOperationException(
                        $"Failed to delete '{key}' from macOS Keychain. Status: {status}");
                }
            }
        }
    }
}
