// Stand-in for Apple's AppKit binding (.NET for macOS): only the members this project calls; views hold what is set, nothing draws.
using System.Runtime.InteropServices;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSResponder : NSObject
    {
        public NSResponder()
        {
        }

        protected internal NSResponder(NativeHandle handle) : base(handle)
        {
        }

        public NSResponder(NSCoder coder)
        {
        }

        public virtual NSMenu Menu { get; set; }

        public virtual bool AcceptsFirstResponder() => false;
        public virtual bool BecomeFirstResponder() => true;
        public virtual bool ResignFirstResponder() => true;

        /// <summary>
        /// This body does nothing, as do the other event methods here, while AppKit's NSResponder
        /// passes an unhandled event on to the next responder.
        /// </summary>
        public virtual void KeyDown(NSEvent theEvent)
        {
        }

        public virtual void KeyUp(NSEvent theEvent)
        {
        }

        public virtual void MouseDown(NSEvent theEvent)
        {
        }

        public virtual void MouseUp(NSEvent theEvent)
        {
        }

        public virtual void MouseDragged(NSEvent theEvent)
        {
        }

        public virtual void MouseMoved(NSEvent theEvent)
        {
        }

        public virtual void MouseEntered(NSEvent theEvent)
        {
        }

        public virtual void MouseExited(NSEvent theEvent)
        {
        }

        public virtual void RightMouseDown(NSEvent theEvent)
        {
        }

        public virtual void RightMouseUp(NSEvent theEvent)
        {
        }

        public virtual void OtherMouseDown(NSEvent theEvent)
        {
        }

        public virtual void OtherMouseUp(NSEvent theEvent)
        {
        }

        public virtual void OtherMouseDragged(NSEvent theEvent)
        {
        }

        public virtual void ScrollWheel(NSEvent theEvent)
        {
        }
    }

    public class NSView : NSResponder
    {
        readonly List<NSView> _subviews = new List<NSView>();
        internal readonly List<NSLayoutConstraint> _constraints = new List<NSLayoutConstraint>();
        readonly List<NSTrackingArea> _trackingAreas = new List<NSTrackingArea>();
        CGRect _frame;
        CGRect? _trackedFrame;
        CGRect? _bounds;
        CALayer _layer;
        NSLayoutXAxisAnchor _leadingAnchor, _trailingAnchor;
        NSLayoutYAxisAnchor _topAnchor, _centerYAnchor;
        NSLayoutDimension _widthAnchor, _heightAnchor;
        internal NSWindow _window;

        public NSView()
        {
        }

        public NSView(CGRect frameRect)
        {
            _frame = frameRect;
        }

        protected internal NSView(NativeHandle handle) : base(handle)
        {
        }

        public NSView(NSCoder coder) : base(coder)
        {
        }

        public virtual CGRect Frame
        {
            get => _frame;
            set => _frame = value;
        }

        public CGRect Bounds
        {
            get => _bounds ?? new CGRect(new CGPoint(0, 0), Frame.Size);
            // Once a bounds is set in this stub it keeps that size when the frame later changes,
            // unlike AppKit, where resizing the frame resizes the bounds too.
            set => _bounds = value;
        }

        public bool Hidden { get; set; }
        public string Identifier { get; set; }
        internal NSView Superview { get; private set; }
        public NSWindow Window => _window ?? Superview?.Window;
        public NSView[] Subviews => _subviews.ToArray();
        public NSLayoutConstraint[] Constraints => _constraints.ToArray();
        /// <summary>
        /// This always yields a layer, made on first read whatever WantsLayer holds, while AppKit
        /// gives no layer for a view that is not layer-backed.
        /// </summary>
        public CALayer Layer => _layer ??= new CALayer();
        public bool WantsLayer { get; set; }
        public bool NeedsDisplay { get; set; }
        /// <summary>
        /// Starts at 0 in this stub, unlike AppKit, where a new view has an alpha value of 1.
        /// </summary>
        public NFloat AlphaValue { get; set; }
        public NSViewResizingMask AutoresizingMask { get; set; }
        /// <summary>
        /// Starts false here for every view, while AppKit sets it true for views created in code.
        /// </summary>
        public bool TranslatesAutoresizingMaskIntoConstraints { get; set; }
        public NSFocusRingType FocusRingType { get; set; }
        public NSView NextKeyView { get; set; }
        public NSTextInputContext InputContext { get; } = new NSTextInputContext();
        public virtual bool CanBecomeKeyView => false;

        public NSObject[] AccessibilityChildren { get; set; }
        public bool AccessibilityElement { get; set; }
        public bool AccessibilityEnabled { get; set; }
        public bool AccessibilityHidden { get; set; }
        public string AccessibilityHelp { get; set; }
        public string AccessibilityLabel { get; set; }
        public string AccessibilityRole { get; set; }
        public string AccessibilityTitle { get; set; }

        /// <summary>
        /// The leading, trailing and center-Y anchors carry the default attribute here instead of
        /// their own, so constraints made from them report no matching FirstAttribute, unlike
        /// AppKit.
        /// </summary>
        public NSLayoutXAxisAnchor LeadingAnchor => _leadingAnchor ??= new NSLayoutXAxisAnchor(this, default);
        public NSLayoutXAxisAnchor TrailingAnchor => _trailingAnchor ??= new NSLayoutXAxisAnchor(this, default);
        public NSLayoutYAxisAnchor TopAnchor => _topAnchor ??= new NSLayoutYAxisAnchor(this, NSLayoutAttribute.Top);
        public NSLayoutYAxisAnchor CenterYAnchor => _centerYAnchor ??= new NSLayoutYAxisAnchor(this, default);
        public NSLayoutDimension WidthAnchor => _widthAnchor ??= new NSLayoutDimension(this, NSLayoutAttribute.Width);
        public NSLayoutDimension HeightAnchor => _heightAnchor ??= new NSLayoutDimension(this, NSLayoutAttribute.Height);

        // What the console prints as this view's value.
        internal virtual string ConsoleValue => null;

        public void AddSubview(NSView aView)
        {
            aView.Superview?._subviews.Remove(aView);
            _subviews.Add(aView);
            aView.Superview = this;
        }

        /// <summary>
        /// The ordering mode and the other view are ignored, so the view always goes to the end of
        /// the list, unlike AppKit, which places it above or below otherView.
        /// </summary>
        public void AddSubview(NSView aView, NSWindowOrderingMode place, NSView otherView) => AddSubview(aView);

        public void SortSubviews(Func<NSView, NSView, NSComparisonResult> comparer)
        {
            _subviews.Sort((a, b) => (int)comparer(a, b));
        }

        public void SetFrameOrigin(CGPoint newOrigin) => Frame = new CGRect(newOrigin, Frame.Size);

        public void RemoveConstraint(NSLayoutConstraint constraint) => _constraints.Remove(constraint);

        /// <summary>
        /// No layout happens in this stub: constraints are only stored and frames never change from
        /// them, unlike AppKit, which solves the constraints and updates frames here.
        /// </summary>
        public void LayoutSubtreeIfNeeded()
        {
        }

        public void AddTrackingArea(NSTrackingArea trackingArea) => _trackingAreas.Add(trackingArea);

        public void RemoveTrackingArea(NSTrackingArea trackingArea) => _trackingAreas.Remove(trackingArea);

        // The frontmost visible view under the point (in the superview's coordinates).
        public NSView HitTest(CGPoint point)
        {
            if (Hidden || !Inside(Frame, point))
            {
                return null;
            }
            var local = new CGPoint(point.X - Frame.X, point.Y - Frame.Y);
            return _subviews.AsEnumerable().Reverse().Select(v => v.HitTest(local)).FirstOrDefault(v => v != null) ?? this;
        }

        // The point in this view's coordinates, from the view's (or with none, from the window's).
        public CGPoint ConvertPointFromView(CGPoint point, NSView view)
        {
            var from = view?.OriginInWindow ?? default;
            var to = OriginInWindow;
            return new CGPoint(point.X + from.X - to.X, point.Y + from.Y - to.Y);
        }

        CGPoint OriginInWindow => new CGPoint((Superview?.OriginInWindow.X ?? 0) + Frame.X, (Superview?.OriginInWindow.Y ?? 0) + Frame.Y);

        static bool Inside(CGRect rect, CGPoint point) =>
            point.X >= rect.X && point.Y >= rect.Y && point.X < rect.X + rect.Width && point.Y < rect.Y + rect.Height;

        // The pointer moved to the event's location: views whose frame changed since the last move update their tracking
        // areas, then the areas' owners get mouseEntered:, mouseExited: and mouseMoved: as the point enters, leaves or moves in them.
        internal void TrackMouse(NSEvent theEvent)
        {
            if (Hidden)
            {
                return;
            }
            if (_trackedFrame != Frame)
            {
                _trackedFrame = Frame;
                UpdateTrackingAreas();
            }
            var point = ConvertPointFromView(theEvent.LocationInWindow, null);
            foreach (var area in _trackingAreas.ToList())
            {
                var owner = area.Owner as NSResponder;
                var inside = Inside(area.Options.HasFlag(NSTrackingAreaOptions.InVisibleRect) ? Bounds : area.Rect, point);
                if (inside != area.Inside && area.Options.HasFlag(NSTrackingAreaOptions.MouseEnteredAndExited))
                {
                    if (inside)
                    {
                        owner?.MouseEntered(theEvent);
                    }
                    else
                    {
                        owner?.MouseExited(theEvent);
                    }
                }
                area.Inside = inside;
                if (inside && area.Options.HasFlag(NSTrackingAreaOptions.MouseMoved))
                {
                    owner?.MouseMoved(theEvent);
                }
            }
            foreach (var view in Subviews)
            {
                view.TrackMouse(theEvent);
            }
        }

        /// <summary>
        /// Nothing is registered in this stub, so the cursor never changes, unlike AppKit, which
        /// shows the cursor while the pointer is over the rectangle.
        /// </summary>
        public void AddCursorRect(CGRect aRect, NSCursor cursor)
        {
        }

        public virtual bool AcceptsFirstMouse(NSEvent theEvent) => false;
        public virtual bool PerformKeyEquivalent(NSEvent theEvent) => Subviews.Any(v => !v.Hidden && v.PerformKeyEquivalent(theEvent));

        public virtual void DrawRect(CGRect dirtyRect)
        {
        }

        public virtual void ResetCursorRects()
        {
        }

        public virtual void UpdateTrackingAreas()
        {
        }

        public virtual void ViewWillDraw()
        {
        }

        public virtual void WillOpenMenu(NSMenu menu, NSEvent theEvent)
        {
        }
    }

    public class NSLayoutAnchor<T> : NSObject where T : NSObject
    {
        internal NSLayoutAnchor(NSView view, NSLayoutAttribute attribute)
        {
            View = view;
            Attribute = attribute;
        }

        internal NSView View { get; }
        internal NSLayoutAttribute Attribute { get; }

        public NSLayoutConstraint ConstraintEqualTo(NSLayoutAnchor<T> anchor) => ConstraintEqualTo(anchor, 0);

        /// <summary>
        /// The other anchor is ignored, so the constraint records only this view and attribute,
        /// while AppKit's constraint relates both anchors.
        /// </summary>
        public NSLayoutConstraint ConstraintEqualTo(NSLayoutAnchor<T> anchor, NFloat constant) =>
            new NSLayoutConstraint(View, NSLayoutRelation.Equal, constant, Attribute);
    }

    public class NSLayoutXAxisAnchor : NSLayoutAnchor<NSLayoutXAxisAnchor>
    {
        internal NSLayoutXAxisAnchor(NSView view, NSLayoutAttribute attribute) : base(view, attribute)
        {
        }
    }

    public class NSLayoutYAxisAnchor : NSLayoutAnchor<NSLayoutYAxisAnchor>
    {
        internal NSLayoutYAxisAnchor(NSView view, NSLayoutAttribute attribute) : base(view, attribute)
        {
        }
    }

    public class NSLayoutDimension : NSLayoutAnchor<NSLayoutDimension>
    {
        internal NSLayoutDimension(NSView view, NSLayoutAttribute attribute) : base(view, attribute)
        {
        }

        public NSLayoutConstraint ConstraintEqualTo(NFloat constant) =>
            new NSLayoutConstraint(View, NSLayoutRelation.Equal, constant, Attribute);

        public NSLayoutConstraint ConstraintGreaterThanOrEqualTo(NFloat constant) =>
            new NSLayoutConstraint(View, NSLayoutRelation.GreaterThanOrEqual, constant, Attribute);
    }

    public class NSLayoutConstraint : NSObject
    {
        bool _active;

        internal NSLayoutConstraint(NSObject firstItem, NSLayoutRelation relation, NFloat constant, NSLayoutAttribute attribute)
        {
            FirstItem = firstItem;
            Relation = relation;
            Constant = constant;
            FirstAttribute = attribute;
        }

        public NSObject FirstItem { get; }
        public NSLayoutAttribute FirstAttribute { get; }
        public NSLayoutRelation Relation { get; }
        public NFloat Constant { get; set; }

        public bool Active
        {
            get => _active;
            set
            {
                _active = value;
                if (FirstItem is NSView view)
                {
                    view._constraints.Remove(this);
                    if (value)
                    {
                        view._constraints.Add(this);
                    }
                }
            }
        }

        /// <summary>
        /// The second item, its attribute and the multiplier are dropped in this stub, unlike
        /// AppKit, which keeps them in the constraint.
        /// </summary>
        public static NSLayoutConstraint Create(NSObject view1, NSLayoutAttribute attribute1, NSLayoutRelation relation, NSObject view2,
            NSLayoutAttribute attribute2, NFloat multiplier, NFloat constant) => new NSLayoutConstraint(view1, relation, constant, attribute1);

        public static void ActivateConstraints(NSLayoutConstraint[] constraints)
        {
            foreach (var constraint in constraints)
            {
                constraint.Active = true;
            }
        }
    }
}
