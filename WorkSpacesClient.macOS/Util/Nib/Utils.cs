/*
 * Loads nib files by hand and exposes two AppKit string constants that serve as keys in the nib
 * options dictionary. Each constant is read from the AppKit framework on first access and cached
 * in a static field. LoadNib instantiates a nib from the main bundle and returns the first
 * top-level object whose type matches the requested one.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.Util.Nib
{
    public static class Utils
    {
        private static NSString _NSNibOwner;
        private static NSString _NSNibTopLevelObjects;

        public static NSString NSNibOwner
        {
            get
            {
                // On first access, AppKit is opened with dlopen, the exported NSNibOwner symbol is
                // read, and the handle is closed. Later reads return the cached value.
                if (_NSNibOwner == null)
                {
                    var handle = Dlfcn.dlopen("/System/Library/Frameworks/AppKit.framework/AppKit", 0);
                    _NSNibOwner = Dlfcn.GetStringConstant(handle, "NSNibOwner");
                    Dlfcn.dlclose(handle);
                }
                return _NSNibOwner;
            }
        }

        public static NSString NSNibTopLevelObjects
        {
            get
            {
                // Same lazy lookup and caching as NSNibOwner, for the NSNibTopLevelObjects symbol.
                if (_NSNibTopLevelObjects == null)
                {
                    var handle = Dlfcn.dlopen("/System/Library/Frameworks/AppKit.framework/AppKit", 0);
                    _NSNibTopLevelObjects = Dlfcn.GetStringConstant(handle, "NSNibTopLevelObjects");
                    Dlfcn.dlclose(handle);
                }
                return _NSNibTopLevelObjects;
            }
        }

        public static Object LoadNib(string FileName, System.Type ClassType)
        {
            Object objVc = null;
            NSNib view = new NSNib(FileName, NSBundle.MainBundle);
            NSMutableArray tlo = new NSMutableArray();
            // The options map NSNibOwner to the owner, which is null here, and
            // NSNibTopLevelObjects to tlo, whose contents are scanned below.
            NSDictionary nibOptions = NSDictionary.FromObjectsAndKeys(new object[] { objVc, tlo }, new object[] { NSNibOwner, NSNibTopLevelObjects });
            if (view.InstantiateNib(nibOptions))
            {
                for (uint loop = 0; loop < tlo.Count; loop++)
                {
                    NSObject oVc = Runtime.GetNSObject(tlo.ValueAt(loop));
                    // The type match is exact, so a subclass of ClassType is skipped. The first
                    // match wins; if nothing matches or instantiation fails, the method returns
                    // null.
                    if (oVc.GetType() == ClassType)
                        return oVc;
                }
            }
            return objVc;
        }
    }
}
