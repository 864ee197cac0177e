// Stand-in for Telerik's list controls (RadListControl, RadDropDownList, RadListDataItem and its collection, the
// position-changed event), see README.md. RadListControl is a ListBox and RadDropDownList a ComboBox; their items
// are RadListDataItem objects, shown by their Text.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.WinControls.UI.Data
{
    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);

    public class PositionChangedEventArgs : EventArgs
    {
    }
}

namespace Telerik.WinControls.UI
{
    public class RadListDataItem
    {
        private ListControl _owner;
        private IList _ownerItems;

        public RadListDataItem()
        {
        }

        public RadListDataItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        // Selecting an item makes it the list's selected item, which raises the list's SelectedIndexChanged.
        public bool Selected
        {
            get { return _owner != null && _owner.SelectedIndex >= 0 && _owner.SelectedIndex == _ownerItems.IndexOf(this); }
            set
            {
                if (_owner == null)
                {
                    return;
                }

                if (value)
                {
                    _owner.SelectedIndex = _ownerItems.IndexOf(this);
                }
                else if (Selected)
                {
                    _owner.SelectedIndex = -1;
                }
            }
        }

        // The WinForms lists show an item by its ToString.
        public override string ToString()
        {
            return Text ?? string.Empty;
        }

        internal void SetOwner(ListControl owner, IList ownerItems)
        {
            _owner = owner;
            _ownerItems = ownerItems;
        }
    }

    // The items of a RadListControl or RadDropDownList, kept in the WinForms list's own item collection.
    public class RadListDataItemCollection
    {
        private readonly ListControl _owner;
        private readonly IList _items;

        internal RadListDataItemCollection(ListControl owner, IList items)
        {
            _owner = owner;
            _items = items;
        }

        public RadListDataItem this[int index]
        {
            get { return (RadListDataItem)_items[index]; }
        }

        public void Add(RadListDataItem item)
        {
            item.SetOwner(_owner, _items);
            _items.Add(item);
        }

        public void Clear()
        {
            foreach (RadListDataItem item in _items)
            {
                item.SetOwner(null, null);
            }

            _items.Clear();
        }
    }

    public class RadListControl : ListBox, ISupportInitialize
    {
        public RadListControl()
        {
            Items = new RadListDataItemCollection(this, base.Items);
            RootElement = new RootRadElement(this);
        }

        public new RadListDataItemCollection Items { get; }

        public new RadListDataItem SelectedItem
        {
            get { return base.SelectedItem as RadListDataItem; }
        }

        public RootRadElement RootElement { get; }

        // Raised when the selected index changes, by the user or by code.
        public new event Data.PositionChangedEventHandler SelectedIndexChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedIndexChanged?.Invoke(this, new Data.PositionChangedEventArgs());
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadDropDownList : ComboBox, ISupportInitialize
    {
        public RadDropDownList()
        {
            Items = new RadListDataItemCollection(this, base.Items);
            RootElement = new RootRadElement(this);
        }

        public new RadListDataItemCollection Items { get; }

        // The WinForms list opens without animation; the setting is kept as given.
        public bool DropDownAnimationEnabled { get; set; }

        public RootRadElement RootElement { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
