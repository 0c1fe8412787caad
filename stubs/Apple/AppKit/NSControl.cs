// Stand-in for Apple's AppKit binding (.NET for macOS): only the members this project calls; controls hold what is set, events and target/action fire.
using System.Globalization;
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSCell : NSObject
    {
        public bool AccessibilityElement { get; set; }
        public string AccessibilityLabel { get; set; }
        public NSLineBreakMode LineBreakMode { get; set; }
        public bool Wraps { get; set; }

        public virtual CGRect DrawingRectForBounds(CGRect theRect) => theRect;
    }

    public class NSTextFieldCell : NSCell
    {
    }

    public class NSControl : NSView
    {
        NSCell _cell;

        public NSControl()
        {
        }

        public NSControl(CGRect frameRect) : base(frameRect)
        {
        }

        protected internal NSControl(NativeHandle handle) : base(handle)
        {
        }

        public NSControl(NSCoder coder) : base(coder)
        {
        }

        public event EventHandler Activated;

        public NSCell Cell
        {
            get => _cell ??= this is NSTextField ? new NSTextFieldCell() : new NSCell();
            set => _cell = value;
        }

        public bool Enabled { get; set; } = true;
        public virtual string StringValue { get; set; } = "";
        public NSFont Font { get; set; }
        public NSTextAlignment Alignment { get; set; }
        public bool RefusesFirstResponder { get; set; }
        public bool UsesSingleLineMode { get; set; }
        public NSObject Target { get; set; }
        public Selector Action { get; set; }

        public virtual int IntValue
        {
            get => int.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;
            set => StringValue = value.ToString(CultureInfo.InvariantCulture);
        }

        internal override string ConsoleValue => StringValue;

        /// <summary>
        /// Empty in this stub, so the frame stays as it was set. AppKit resizes the control to fit
        /// its content.
        /// </summary>
        public void SizeToFit()
        {
        }

        // A click: the Activated handlers when there are any (Xamarin routes them through target/action), else target/action.
        internal void SendAction()
        {
            if (Activated != null)
            {
                Activated(this, EventArgs.Empty);
            }
            else if (Action != null)
            {
                Selectors.Send(Target, Action.Name, this);
            }
        }
    }

    public class NSButton : NSControl
    {
        string _title = "";
        NSAttributedString _attributedTitle;

        public NSButton()
        {
        }

        public NSButton(CGRect frameRect) : base(frameRect)
        {
        }

        protected internal NSButton(NativeHandle handle) : base(handle)
        {
        }

        public NSButton(NSCoder coder) : base(coder)
        {
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value ?? "";
                _attributedTitle = null;
            }
        }

        public NSAttributedString AttributedTitle
        {
            get => _attributedTitle;
            set
            {
                _attributedTitle = value;
                _title = value?.Value ?? "";
            }
        }
        public NSCellStateValue State { get; set; }
        public NSBezelStyle BezelStyle { get; set; }
        public bool Bordered { get; set; }
        public NSColor ContentTintColor { get; set; }

        // The nib's button type: "check", "radio", or null for a push button.
        internal string ButtonType { get; set; }

        // A button's value is its state, as in AppKit.
        public override string StringValue
        {
            get => ((long)State).ToString(CultureInfo.InvariantCulture);
            set => State = int.TryParse(value, out var state) && state != 0 ? NSCellStateValue.On : NSCellStateValue.Off;
        }

        public override int IntValue
        {
            get => (int)State;
            set => State = value != 0 ? NSCellStateValue.On : NSCellStateValue.Off;
        }

        internal override string ConsoleValue => Title + (State == NSCellStateValue.On ? " [on]" : "");

        // A click: a check box toggles, a radio button turns on and the others of its group (same superview and action) off, then the action.
        public void PerformClick(NSObject sender)
        {
            if (ButtonType == "check")
            {
                State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
            }
            else if (ButtonType == "radio")
            {
                foreach (var other in Superview?.Subviews.OfType<NSButton>() ?? Enumerable.Empty<NSButton>())
                {
                    if (other.ButtonType == "radio" && other.Action?.Name == Action?.Name)
                    {
                        other.State = NSCellStateValue.Off;
                    }
                }
                State = NSCellStateValue.On;
            }
            SendAction();
        }
    }

    public class NSPopUpButton : NSButton
    {
        protected internal NSPopUpButton(NativeHandle handle) : base(handle)
        {
        }

        NSMenuItem _selectedItem;

        public override NSMenu Menu { get; set; } = new NSMenu();
        public NSMenuItem SelectedItem => _selectedItem ?? Menu.Items.FirstOrDefault();

        public void RemoveAllItems()
        {
            foreach (var item in Menu.Items)
            {
                Menu.RemoveItem(item);
            }
            _selectedItem = null;
        }

        internal void SelectItem(int index)
        {
            _selectedItem = Menu.Items[index];
            SendAction();
        }

        internal override string ConsoleValue => SelectedItem?.Title;
    }

    public class NSTextField : NSControl
    {
        public NSTextField()
        {
        }

        public NSTextField(CGRect frameRect) : base(frameRect)
        {
        }

        protected internal NSTextField(NativeHandle handle) : base(handle)
        {
        }

        public NSTextField(NSCoder coder) : base(coder)
        {
        }

        public event EventHandler Changed;

        public NSObject Delegate { get; set; }
        public bool Editable { get; set; } = true;
        public bool Selectable { get; set; } = true;
        public bool Bezeled { get; set; }
        public bool Bordered { get; set; }
        public bool DrawsBackground { get; set; }
        public bool AllowsEditingTextAttributes { get; set; }
        public NSColor TextColor { get; set; }
        public NSColor BackgroundColor { get; set; }
        public string PlaceholderString { get; set; }
        public NSAttributedString PlaceholderAttributedString { get; set; }

        // The text changed as the user typed it: Changed, then the delegate's controlTextDidChange:.
        internal void RaiseChanged()
        {
            var notification = NSNotification.FromName("NSControlTextDidChangeNotification", this);
            Changed?.Invoke(notification, EventArgs.Empty);
            Selectors.Send(Delegate, "controlTextDidChange:", notification);
        }
    }

    public class NSSecureTextField : NSTextField
    {
        public NSSecureTextField(CGRect frameRect) : base(frameRect)
        {
        }

        protected internal NSSecureTextField(NativeHandle handle) : base(handle)
        {
        }

        internal override string ConsoleValue => new string('*', StringValue?.Length ?? 0);
    }

    public interface INSComboBoxDataSource
    {
    }

    public interface INSComboBoxDelegate
    {
    }

    public interface INSTextFieldDelegate
    {
    }

    public class NSComboBox : NSTextField
    {
        readonly List<NSObject> _items = new List<NSObject>();

        public NSComboBox()
        {
        }

        protected internal NSComboBox(NativeHandle handle) : base(handle)
        {
        }

        public NSComboBox(NSCoder coder) : base(coder)
        {
        }

        public event EventHandler SelectionChanged;

        public INSComboBoxDataSource DataSource { get; set; }
        public new INSComboBoxDelegate Delegate
        {
            get => base.Delegate as INSComboBoxDelegate;
            set => base.Delegate = value as NSObject;
        }

        public nint VisibleItems { get; set; }
        public nint SelectedIndex { get; private set; } = -1;

        public nint Count => DataSource != null
            ? (nint)(Selectors.Send(DataSource, "numberOfItemsInComboBox:", this) ?? (nint)0)
            : _items.Count;

        internal string[] Items => Enumerable.Range(0, (int)Count).Select(i => ItemAt(i)?.ToString() ?? "").ToArray();

        public void Add(NSObject value) => _items.Add(value);

        public void RemoveAll()
        {
            _items.Clear();
            SelectedIndex = -1;
        }

        /// <summary>
        /// Empty in this stub, because Count and the items are asked of the data source on every
        /// read. AppKit's ReloadData refreshes the data it has cached from the source.
        /// </summary>
        public void ReloadData()
        {
        }

        public void SelectItem(nint index)
        {
            SelectedIndex = index >= 0 && index < Count ? index : -1;
            if (SelectedIndex >= 0)
            {
                StringValue = ItemAt(SelectedIndex)?.ToString() ?? "";
            }
            var notification = NSNotification.FromName("NSComboBoxSelectionDidChangeNotification", this);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            Selectors.Send(Delegate, "comboBoxSelectionDidChange:", notification);
        }

        NSObject ItemAt(nint index) => DataSource != null
            ? Selectors.Send(DataSource, "comboBox:objectValueForItemAtIndex:", this, index) as NSObject
            : _items[(int)index];
    }

    public class NSImageView : NSControl
    {
        protected internal NSImageView(NativeHandle handle) : base(handle)
        {
        }

        public NSImage Image { get; set; }

        internal override string ConsoleValue => Image?.Name;
    }

    public class NSBox : NSView
    {
        protected internal NSBox(NativeHandle handle) : base(handle)
        {
        }

        public string Title { get; set; }
        public NFloat BorderWidth { get; set; }
        public NSColor FillColor { get; set; }

        internal override string ConsoleValue => Title;
    }

    public class NSScrollView : NSView
    {
        public NSScrollView(CGRect frameRect) : base(frameRect)
        {
        }

        protected internal NSScrollView(NativeHandle handle) : base(handle)
        {
        }

        public NSView DocumentView { get; set; }
        public bool AutohidesScrollers { get; set; }
        public bool HasHorizontalScroller { get; set; }
        public bool HasVerticalScroller { get; set; }
        public NSScrollerStyle ScrollerStyle { get; set; }
    }

    public class NSStackView : NSView
    {
        protected internal NSStackView(NativeHandle handle) : base(handle)
        {
        }

        public NFloat Spacing { get; set; }
    }

    public class NSProgressIndicator : NSView
    {
        public NSProgressIndicator()
        {
        }

        public NSControlSize ControlSize { get; set; }
        public NSProgressIndicatorStyle Style { get; set; }
        public bool UsesThreadedAnimation { get; set; }

        public void SizeToFit()
        {
        }

        /// <summary>
        /// Nothing animates in this stub. AppKit starts the indicator spinning.
        /// </summary>
        public void StartAnimation(NSObject sender)
        {
        }
    }

    public class NSText : NSView
    {
        protected NSText()
        {
        }

        protected internal NSText(NativeHandle handle) : base(handle)
        {
        }

        public string Value { get; set; } = "";

        internal override string ConsoleValue => Value;
    }

    public class NSTextView : NSText
    {
        public NSTextView()
        {
        }

        protected internal NSTextView(NativeHandle handle) : base(handle)
        {
        }
    }
}
