/*
 * Maps enum values to their Description attribute text and maps that text back to a value.
 */
using System.ComponentModel;
using System.Reflection;

namespace WorkSpacesClient.Common.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescriptionFromEnumValue(this Enum value)
        {
            // Undefined numbers or combined flags stringify to text that names no field, so
            // GetField is null and the plain ToString text is returned.
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        public static T GetValueFromDescriptionWithDefault<T>(this string description) where T : struct, Enum
        {
            // With no match, FirstOrDefault yields default(T), which is the member equal to 0, or
            // a bare 0.
            return Enum.GetValues<T>().FirstOrDefault(value => GetDescriptionFromEnumValue(value) == description);
        }
    }
}
