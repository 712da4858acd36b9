/*
 * Keeps a menu's selection in step with its SelectedItem property. Writing SelectedItem, by
 * binding or from code, searches the entries depth-first for a leaf with the same header text and
 * sets its IsSelected. NarrowMenuItem in turn writes SelectedItem back when an entry becomes
 * selected. GetSelectedMenuItem reads the selection by following the chain of selected entries
 * down to a leaf, and UnselectAllMenuItems clears every level.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DordeRen.Controls
{
    public class NarrowMenu : Menu
    {
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object),
            typeof(NarrowMenu), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(OnSelectedItemChanged)));

        /// <summary>
        /// Accepts either a NarrowMenuItem or a plain header string. A string is wrapped in a
        /// temporary item so both kinds go through the same header search, and any other value, or
        /// an entry that has sub-items, is ignored. For example, "Save" selects the first childless
        /// entry whose header reads "Save".
        /// </summary>
        private static void OnSelectedItemChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NarrowMenu obj = (d as NarrowMenu);
            var items = obj.Items;
            if (items == null || items.Count == 0) return;
            var newSelectedItem = new NarrowMenuItem();
            var menuItem = e.NewValue as NarrowMenuItem;
            if (menuItem != null) newSelectedItem = menuItem;
            else
            {
                var header = e.NewValue as string;
                if (header != null)
                {
                    newSelectedItem.Header = header;
                }
                else return;
            }
            if (newSelectedItem == null || newSelectedItem.Header == null || newSelectedItem.Items.Count != 0) return;


            SelectedMenuItemFromItems(newSelectedItem, items);
        }

        /// <summary>
        /// Every entry must be a NarrowMenuItem, since the loop casts each one. Headers are
        /// compared as text, and when headers repeat, the first matching leaf in depth-first order
        /// wins.
        /// </summary>
        public static bool SelectedMenuItemFromItems(NarrowMenuItem newSelectedItem, ItemCollection items)
        {
            foreach (NarrowMenuItem s in items)
            {
                if ((s.Header).ToString() == newSelectedItem.Header.ToString() && s.Items.Count == 0)
                {
                    s.IsSelected = true; 
                    return true;
                }

                if (s.Items.Count > 0)
                {
                    if (SelectedMenuItemFromItems(newSelectedItem, s.Items))  return true;
                } 
            }
            return false;
        }

        public NarrowMenuItem GetSelectedMenuItem()
        {
            if (this.Items == null || this.Items.Count == 0) { return null; }
            else
            {
                return GetSelectedMenuItemFromItems(this.Items);
            }
        }
        /// <summary>
        /// Follows the first selected entry at each level. If that entry has sub-items but none of
        /// them is selected, the result is null rather than the entry itself.
        /// </summary>
        public static NarrowMenuItem GetSelectedMenuItemFromItems(System.Collections.IEnumerable menuItems)
        {
            foreach (NarrowMenuItem x in menuItems)
            {
                if (x.IsSelected)
                {
                    if (x.Items == null || x.Items.Count == 0)
                    {
                        return x;
                    }
                    return GetSelectedMenuItemFromItems(x.Items);
                }
            }
            return null;
        }
        /// <summary>
        /// Recurses through each entry's own UnselectAllMenuItems, so nested levels are cleared
        /// too.
        /// </summary>
        public void UnselectAllMenuItems()
        {
            foreach (NarrowMenuItem s in this.Items)
            {
                if (s != null)
                {
                    s.IsSelected = false;
                    s.UnselectAllMenuItems();
                }

            }
        }
    }
}
