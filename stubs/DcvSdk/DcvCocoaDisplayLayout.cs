// Stand-in for the native DCV SDK: display layouts (the heads of the remote desktop) and the views that show each head.
using AppKit;
using Foundation;

namespace DCVcocoabindings
{
    [Register("DcvCocoaDisplayLayout", true)]
    public class DcvCocoaDisplayLayout : NSObject
    {
        public DcvCocoaDisplayLayout(DcvCocoaDisplayHead[] heads)
        {
            Heads = heads;
        }

        public DcvCocoaDisplayHead[] Heads { get; }
    }

    [Register("DcvCocoaDisplayMapping", true)]
    public class DcvCocoaDisplayMapping : NSObject
    {
        public DcvCocoaDisplayMapping(NSView view, uint headIndex)
        {
            View = view;
            HeadIndex = headIndex;
        }

        internal NSView View { get; }

        internal uint HeadIndex { get; }
    }
}
