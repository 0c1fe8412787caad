/*
 * Picks the update appcast file name by endpoint region. Regions that Region.IsLegacyUpdateRegion
 * accepts, compared in lowercase, get the first name. Every other region, including a null or
 * empty one, gets the V2 name.
 */
using WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase;
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.macOS.UseCases.DesktopUpdateUseCase;

public class DesktopUpdateInfoWorker : IDesktopUpdateInfoWorker
{
    private const string _appcastFileName = "WorkSpacesAppCast_macOS_20171023.xml";
    private const string _appcastFileNameV2 = "WorkSpacesAppCast_macOS_20250701.xml";

    public string GetAppcastFileName(string endPointRegion)
    {
        if (!string.IsNullOrEmpty(endPointRegion) && Region.IsLegacyUpdateRegion(endPointRegion.ToLowerInvariant()))
        {
            return _appcastFileName;
        }

        return _appcastFileNameV2;
    }
}
