// Stand-in for RootPro CAD's add-in API (RootPro CAD can't be had here): toolbars kept in memory.
namespace RootPro.RootProCAD.UI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public enum ToolBarItemType { Button, Separator, ComboBox }
    public enum ToolBarItemDisplayStyle { ImageAndText }
    public enum ComboBoxStyle { DropDown }

    /// <summary>
    /// The host's toolbars; they outlive an add-in.
    /// </summary>
    public class ToolBarCollection : List<ToolBar>
    {
        public ToolBar[] FindByText(string text)
        {
            ToolBar[] found = FindAll(tb => tb.Text == text).ToArray();
            return found.Length == 0 ? null : found;
        }

        public ToolBar Add(string text)
        {
            ToolBar tb = new ToolBar { Text = text };
            Add(tb);
            return tb;
        }
    }

    public class ToolBar
    {
        public string Text { get; set; }
        public ToolBarItemCollection Items { get; } = new ToolBarItemCollection();
    }

    public class ToolBarItemCollection : List<ToolBarItem>
    {
        public ToolBarItem Add(ToolBarItemType type)
        {
            ToolBarItem item;
            if (type == ToolBarItemType.Button)
                item = new ToolBarButtonItem();
            else if (type == ToolBarItemType.ComboBox)
                item = new ToolBarComboBoxItem();
            else
                item = new ToolBarItem();
            Add(item);
            return item;
        }

        public ToolBarItem[] Find(string name)
        {
            return FindAll(item => item.Name == name).ToArray();
        }
    }

    public class ToolBarItem
    {
        public string Name { get; set; }
        public string ToolTipText { get; set; }
    }

    public class ToolBarButtonItem : ToolBarItem
    {
        public ToolBarItemDisplayStyle DisplayStyle { get; set; }
        public string Text { get; set; }
        public Bitmap Image { get; private set; }
        public event EventHandler Click;

        /// <summary>
        /// Keeps its own copy of the image: the caller deletes the handle.
        /// </summary>
        public void SetHbitmap(IntPtr hbitmap, int transparentColor)
        {
            Image = Bitmap.FromHbitmap(hbitmap);
            Image.MakeTransparent(Color.FromArgb(transparentColor));
        }

        /// <summary>
        /// The user presses the button.
        /// </summary>
        public void PerformClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }

    public class ToolBarComboBoxItem : ToolBarItem
    {
        string[] items = new string[0];
        int selectedIndex = -1;

        public ComboBoxStyle DropDownStyle { get; set; }
        public string Text { get; set; } = "";

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                if (value >= 0)
                    Text = items[value];
            }
        }

        public void SetItems(string[] newItems)
        {
            items = (string[])newItems.Clone();
            selectedIndex = -1;
        }

        public string[] GetItems()
        {
            return (string[])items.Clone();
        }
    }
}
