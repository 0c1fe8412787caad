/*
 * Layer-backed view that draws a horizontal progress bar. It fills the background across the whole
 * bounds, then draws a left-aligned fill whose width is proportional to DoubleValue within
 * MinValue to MaxValue.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

[Register("CustomProgressBar")]
public class CustomProgressBar : NSView
{
    private double _doubleValue;

    public double MinValue { get; set; } = 0.0;

    public double DoubleValue
    {
        get { return _doubleValue; }    
        set
        {
            // The value is clamped against the current bounds at assignment time. Setting 150 with
            // MaxValue 100 stores 100, and setting NeedsDisplay schedules a redraw.
            _doubleValue = Math.Max(MinValue, Math.Min(MaxValue, value));
            NeedsDisplay = true;
        }
    }

    public double MaxValue { get; set; } = 100.0;
    public NSColor ProgressColor { get; set; } = NSColor.Orange;
    public NSColor ProgressBarBackgroundColor { get; set; } = NSColor.FromRgb(220, 220, 220);

    public CustomProgressBar()
    {
        Initialize();
    }

    public CustomProgressBar(IntPtr handle) : base(handle)
    {
        Initialize();
    }

    private void Initialize()
    {
        WantsLayer = true;
    }

    public override void DrawRect(CGRect dirtyRect)
    {
        base.DrawRect(dirtyRect);

        ProgressBarBackgroundColor.SetFill();
        NSBezierPath.FillRect(Bounds);

        // Example: MinValue 0, MaxValue 100, DoubleValue 25 and a width of 200 give (25−0)/100×200
        // = 50 points of fill.
        nfloat fillWidth = (nfloat)((DoubleValue - MinValue) / (MaxValue - MinValue) * Bounds.Width);
        CGRect fillRect = new CGRect(0, 0, fillWidth, Bounds.Height);
        ProgressColor.SetFill();
        NSBezierPath.FillRect(fillRect);
    }
}
