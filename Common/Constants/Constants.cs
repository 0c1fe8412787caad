/*
 * Groups a single-bit test helper with nested enums for override status and self-service workspace
 * actions.
 */
namespace WorkSpacesClient.Common.Constants
{
    public static class Constants
    {
        /// <summary>
        /// Masks one bit by shifting 1 left; value 5 (binary 101) gives true at index 0 and 2 and
        /// false at index 1, and C# keeps only the low five bits of the shift, so index 32 tests
        /// bit 0.
        /// </summary>
        public static bool GetBit(int value, int bitIndex)
        {
            return (value & (1 << bitIndex)) != 0;
        }

        public static class CustomOverride
        {
            public enum OverideStatus
            {
                OverideExists,
                NoOverideCase
            }
        }

        public static class SelfService
        {
            public enum Action
            {
                Rebuild,
                ChangeComputeType
            }
        }
    }
}
