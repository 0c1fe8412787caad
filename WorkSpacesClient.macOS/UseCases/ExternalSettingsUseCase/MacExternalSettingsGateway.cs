/*
 * Stores and fetches single string values in a macOS user-defaults persistent domain chosen by a
 * settings namespace. Both methods first map the namespace to a domain name through
 * GetDefaultsDomain and throw ArgumentException when no domain maps. Reading looks up the key and
 * converts the value's string form to the requested type. Writing edits a mutable copy of the
 * whole domain dictionary and stores that copy back as the domain.
 */
using System;
using Foundation;
using WorkSpacesClient.Common.UseCases.ExternalSettingsUseCase;
using ExternalSettingsNamespace = WorkSpacesClient.Common.UseCases.ExternalSettingsUseCase.ExternalSettingsNamespace;

namespace WorkSpacesClient.macOS.UseCases.ExternalSettingsUseCase;

public class MacExternalSettingsGateway : IExternalSettingsGateway
{
    public T ReadExternalSetting<T>(ExternalSettingsNamespace settingsNamespace, string key)
    {
        string domain = GetDefaultsDomain(settingsNamespace);
        if (domain == null)
        {
            throw new ArgumentException($"No domain found for namespace: {settingsNamespace}");
        }
        NSUserDefaults defaults = new NSUserDefaults();
        // Each null-conditional step turns a missing domain or a missing key into null, so both
        // cases end in the exception below.
        string? value = defaults?.PersistentDomainForName(domain)?.ValueForKey(new NSString(key))?.ToString();
        defaults?.Dispose();
        if (value == null)
        {
            throw new Exception($"No value found for key: {key}");
        }
        // The conversion starts from text: with T as int, "5" becomes 5, while "abc" makes
        // Convert.ChangeType throw FormatException.
        return (T)Convert.ChangeType(value, typeof(T));
    }

    public void WriteExternalSetting<T>(ExternalSettingsNamespace settingsNamespace, string key, T data)
    {
        string domain = GetDefaultsDomain(settingsNamespace);
        if (domain == null)
        {
            throw new ArgumentException($"No domain found for namespace: {settingsNamespace}");
        }
        
        NSUserDefaults defaults = new NSUserDefaults();
        // The copy keeps every existing key in the domain; a domain that has no persistent entries
        // yet yields null and the write is refused.
        NSMutableDictionary? domainDictionary = defaults?.PersistentDomainForName(domain)?.MutableCopy() as NSMutableDictionary;

        if (domainDictionary is null)
        {
            throw new Exception($"Could not find defaults for domain: {domain}");
        }
        if (data == null)
        {
            throw new Exception($"No value found for key: {key}");
        }

        // Every value is saved as the text from ToString, so a bool true is written as "True".
        domainDictionary.SetValueForKey(new NSString(data.ToString()), new NSString(key));
        // This replaces the whole persistent domain with the edited copy, which is why the copy
        // above had to start from the current contents.
        defaults?.SetPersistentDomain(domainDictionary, domain);
        defaults?.Dispose();
    }

    /// <summary>
    /// Only the WorkSpacesClient namespace has a domain; any other value returns null, and both
    /// callers turn that into ArgumentException.
    /// </summary>
    private string GetDefaultsDomain(ExternalSettingsNamespace settingsNamespace)
    {
        switch (settingsNamespace)
        {
            case ExternalSettingsNamespace.WorkSpacesClient:
            {
                return "com.amazon.workspaces";
            }
            default:
            {
                return null;
            }
        }
    }
}
