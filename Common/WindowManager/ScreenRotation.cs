/*
 * Only upright and quarter-turn rotations are distinguished.
 */
namespace WorkSpacesClient.Common.WindowManager
{
    public enum ScreenRotation
    {
        Deg0,
        Deg90
    }
}
