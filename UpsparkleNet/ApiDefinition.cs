/*
 * Declares the managed binding surface for two Objective-C protocols and a native library handle.
 * Each interface method carries an Export selector, linking the C# call to the native message.
 * [Protocol, Model] lets managed classes implement the protocols and be passed to native code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using AppKit;
using CoreFoundation;
using Foundation;
using ObjCRuntime;
using UpsparkleNet;
using static ObjCRuntime.Runtime;

namespace ObjCRuntime
{
    [BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
    internal static class Libraries {
        public static class __Internal {
            /// <summary>
            /// dlopen with a null path returns a handle to the running program itself, so
            /// __Internal lookups search symbols linked into the main executable.
            /// </summary>
            public readonly static IntPtr Handle = Dlfcn.dlopen (null, 0);
        }
    }
}
namespace UpsparkleNet
{
    // @protocol SUVersionComparison <NSObject>
    [BaseType (typeof(NSObject))]
    [Register("ApiDefinition__UpsparkleNet_SUVersionComparison", false)]
    [Protocol, Model]
    interface SUVersionComparison
    {
		/// <summary>
		/// Without [Abstract] this selector is optional for implementers; it orders two version
		/// strings into an NSComparisonResult.
		/// </summary>
		[Export ("compareVersion:toVersion:")]
		Foundation.NSComparisonResult CompareVersion (string versionA, string versionB);
    }

    // @protocol SUVersionDisplay <NSObject>
    [BaseType (typeof(NSObject))]
    [Register("ApiDefinition__UpsparkleNet_SUVersionDisplay", false)]
    [Protocol, Model]
    interface SUVersionDisplay
    {
		/// <summary>
		/// Abstract, so implementers must provide it; both strings are passed by ref so each can be
		/// rewritten in place for display.
		/// </summary>
		[Abstract]
		[Export ("formatVersion:andVersion:")]
		void FormatVersion (ref string inOutVersionA, ref string inOutVersionB);
	}
}
