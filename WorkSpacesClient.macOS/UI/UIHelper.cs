/*
 * Builds attributed strings for button titles and inline links in the app's named font, falling
 * back to the system font. GetAttributedLink styles the whole text, then marks only the first
 * occurrence of the link text with the URL and the link colour.
 */
using AppKit;
using System;
using Foundation;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using Color = WorkSpacesClient.macOS.UI.Constant.Style;

namespace WorkSpacesClient.macOS.UI
{
    public static class UIHelper
    {
        /// <summary>
        /// Used for links only; GetAttributedTitle takes its size from the caller.
        /// </summary>
        private static readonly int FONT_SIZE = 14;
        public static NSAttributedString GetAttributedTitle(string text, NSColor color, int fontSize)
        {
            // text must not be null, because its Length sets the range that covers every
            // character.
            var range = new NSRange(0, text.Length);
            var attributedTitle = new NSMutableAttributedString(text);
            attributedTitle.AddAttribute(NSStringAttributeKey.ForegroundColor, color, range);
            // FromFontName gives null when the named font can't be loaded, and the system font at
            // the same size is used instead.
            attributedTitle.AddAttribute(NSStringAttributeKey.Font, NSFont.FromFontName(Color.FONT_NAME, fontSize) ?? NSFont.SystemFontOfSize(fontSize), range);
            return attributedTitle;
        }
        public static NSAttributedString GetAttributedLink(string textWithLink, string linkText, string url)
        {
            if (textWithLink == null || linkText == null || url == null)
            {
                Log.Error($"Invalid text with link {textWithLink} or link text {linkText} or url {url}");
                return new NSAttributedString();
            }

            var attributedString = new NSMutableAttributedString(textWithLink);
            // Only the first match becomes a link. For example, "Read the terms here" with "terms"
            // gives startIndex 9 and a link range of (9, 5).
            var startIndex = textWithLink.IndexOf(linkText);

            // When the link text is missing, the string comes back with no font or colours. When
            // the URL is invalid, it has the font but no colours.
            if (startIndex == -1)
            {
                Log.Error("Link text " + linkText + " not in " + textWithLink);
                return attributedString;
            }

            attributedString.AddAttribute(NSStringAttributeKey.Font, NSFont.FromFontName(Color.FONT_NAME, FONT_SIZE) ?? NSFont.SystemFontOfSize(FONT_SIZE), new NSRange(0, textWithLink.Length));
            
            var nsUrl = NSUrl.FromString(url);
            if (nsUrl == null)
            {
                Log.Error("Invalid url " + url);
                return attributedString;
            }

            attributedString.AddAttribute(NSStringAttributeKey.ForegroundColor,Color.NORMAL_TEXT_COLOR, new NSRange(0, textWithLink.Length));

            var linkRange = new NSRange(startIndex, linkText.Length);
            attributedString.AddAttribute(NSStringAttributeKey.Link, nsUrl, linkRange);
            attributedString.AddAttribute(NSStringAttributeKey.ForegroundColor, Color.LINK_TEXT_COLOR, linkRange);
            // A clear underline colour keeps the link from showing a visible underline.
            attributedString.AddAttribute(NSStringAttributeKey.UnderlineColor, NSColor.Clear, linkRange);

            return attributedString;
        }
    }
}
