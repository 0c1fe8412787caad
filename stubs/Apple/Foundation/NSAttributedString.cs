// Stand-in for Apple's Foundation binding (.NET for macOS): attributed strings, holding their text and the attributes set on it.
using AppKit;

namespace Foundation
{
    public class NSAttributedString : NSObject
    {
        internal readonly List<(string Name, object Value, NSRange Range)> Attributes = new();

        public NSAttributedString() : this(string.Empty) { }

        public NSAttributedString(string str)
        {
            Value = str;
        }

        public NSAttributedString(string str, NSFont font, NSColor foregroundColor) : this(str)
        {
            var all = new NSRange(0, str.Length);
            Attributes.Add(("NSFont", font, all));
            Attributes.Add(("NSColor", foregroundColor, all));
        }

        public NSAttributedString(string str, NSStringAttributes attributes) : this(str)
        {
            Attributes.Add((nameof(NSStringAttributes), attributes, new NSRange(0, str.Length)));
        }

        public string Value { get; }

        public override string ToString() => Value;
    }

    public class NSMutableAttributedString : NSAttributedString
    {
        public NSMutableAttributedString(string str) : base(str) { }

        /// <summary>
        /// Any range is accepted and stored here; Foundation raises an exception for a range that
        /// runs past the end of the string.
        /// </summary>
        public void AddAttribute(NSString attributeName, NSObject value, NSRange range) => Attributes.Add((attributeName.ToString(), value, range));
    }
}
