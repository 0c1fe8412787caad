/*
 * Keeps the shared look of the macOS UI in one place: one font name and default size, table-cell
 * border radius and widths, and fixed colours for text, backgrounds, table cells and the update
 * banner. The colours are static readonly, so each is built once, on first use of the class.
 * Several names hold the same colour without referring to each other. For example,
 * LINK_TEXT_COLOR, TABLE_CELL_BORDER_COLOR_SELECTED, UPDATE_BANNER_BORDER and
 * UPDATE_BANNER_BUTTON_NORMAL are all (0, 115, 187), so changing one leaves the others as they
 * were.
 */
using AppKit;

namespace WorkSpacesClient.macOS.UI.Constant;

public static class Style
{
    public const string FONT_NAME = "HelveticaNeue";
    public const int DEFAULT_FONT_SIZE = 13;

    public const int TABLE_CELL_BORDER_RADIUS = 6;
    public const int TABLE_CELL_BORDER_WIDTH_NORMAL = 1;
    /// <summary>
    /// A selected cell gets a border twice as wide as a normal one, drawn in
    /// TABLE_CELL_BORDER_COLOR_SELECTED instead of TABLE_CELL_BORDER_COLOR_NORMAL.
    /// </summary>
    public const int TABLE_CELL_BORDER_WIDTH_SELECTED = 2;

    /// <summary>
    /// The integer overload of FromRgb takes each channel from 0 to 255.
    /// </summary>
    public static readonly NSColor NORMAL_TEXT_COLOR = NSColor.FromRgb(22, 25, 31);
    public static readonly NSColor DESCRIPTIVE_TEXT_COLOR = NSColor.FromRgb(84, 91, 100);
    /// <summary>
    /// The DARK_BG entries are lighter counterparts of the descriptive and link colours, for text
    /// drawn on a dark background.
    /// </summary>
    public static readonly NSColor DESCRIPTIVE_TEXT_COLOR_DARK_BG = NSColor.FromRgb(213, 219, 219);
    public static readonly NSColor PLACEHOLDER_TEXT_COLOR = NSColor.FromRgb(135, 149, 150);
    public static readonly NSColor TITLE_ERROR_FONT_COLOR = NSColor.FromRgb(209, 50, 18);
    public static readonly NSColor LINK_TEXT_COLOR = NSColor.FromRgb(0, 115, 187);
    public static readonly NSColor LINK_TEXT_COLOR_DARK_BG = NSColor.FromRgb(68, 185, 214);
    public static readonly NSColor KNOWN_HEALTH_CHECK_TEXT_COLOR = NSColor.FromRgb(29, 129, 2);
    /// <summary>
    /// Same value as DESCRIPTIVE_TEXT_COLOR and UPDATE_BANNER_CLOSE_TEXT; only the known state gets
    /// a colour of its own.
    /// </summary>
    public static readonly NSColor UNKNOWN_HEALTH_CHECK_TEXT_COLOR = NSColor.FromRgb(84, 91, 100);
    public static readonly NSColor HOVER_NORMAL_BUTTON_FONT_COLOR = NSColor.FromRgb(0, 68, 136);
    public static readonly NSColor DISABLED_NORMAL_BUTTON_FONT_COLOR = NSColor.FromRgb(170, 183, 184);
    public static readonly NSColor SEPARATOR_COLOR = NSColor.FromRgb(234, 237, 237);

    public static readonly NSColor DIALOG_BACKGROUND_COLOR = NSColor.White;
    public static readonly NSColor ENABLED_VIEW_BACKGROUND_COLOR = NSColor.White;
    public static readonly NSColor DISABLED_VIEW_BACKGROUND_COLOR = NSColor.FromRgb(242, 243, 243);
    public static readonly NSColor NETWORK_CHECK_BACKGROUND = NSColor.FromRgb(250, 250, 250);
    public static readonly NSColor WARPDRIVE_BACKGROUND = NSColor.FromRgb(35, 47, 62);

    public static readonly NSColor TABLE_CELL_BACKGROUND_NORMAL = NSColor.White;
    public static readonly NSColor TABLE_CELL_BACKGROUND_SELECTED = NSColor.FromRgb(241, 250, 255);
    public static readonly NSColor TABLE_CELL_BORDER_COLOR_NORMAL = NSColor.FromRgb(170, 183, 184);
    public static readonly NSColor TABLE_CELL_BORDER_COLOR_SELECTED = NSColor.FromRgb(0, 115, 187);

    public static readonly NSColor UPDATE_BANNER_BACKGROUND = NSColor.FromRgb(241, 250, 255);
    public static readonly NSColor UPDATE_BANNER_BORDER = NSColor.FromRgb(0, 115, 187);
    public static readonly NSColor UPDATE_BANNER_BUTTON_NORMAL = NSColor.FromRgb(0, 115, 187);
    public static readonly NSColor UPDATE_BANNER_BUTTON_HOVER = NSColor.FromRgb(0, 68, 136);
    /// <summary>
    /// Same value as UPDATE_BANNER_BACKGROUND and TABLE_CELL_BACKGROUND_SELECTED; the hover colour
    /// (213, 234, 247) is the one that differs from the banner.
    /// </summary>
    public static readonly NSColor UPDATE_BANNER_CLOSE_NORMAL = NSColor.FromRgb(241, 250, 255);
    public static readonly NSColor UPDATE_BANNER_CLOSE_HOVER = NSColor.FromRgb(213, 234, 247);
    public static readonly NSColor UPDATE_BANNER_CLOSE_TEXT = NSColor.FromRgb(84, 91, 100);
}
