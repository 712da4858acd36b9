/*
 * Adds a single-selection state to menu entries. Clicking an entry toggles IsSelected, and the
 * change handler clears the whole owning NarrowMenu. For a selection, the handler then re-marks
 * the entry, writes it to the menu's SelectedItem and marks each ancestor entry, so the selected
 * path can be followed from the top. A static flag stops the handler from reacting to the
 * IsSelected writes it causes itself, and the owning menu is found through the logical tree with a
 * visual-tree fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DordeRen.Controls
{
    public class NarrowMenuItem : MenuItem
    {
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool),
            typeof(NarrowMenuItem), new PropertyMetadata(false,
                new PropertyChangedCallback(OnIsSelectedChanged)));

        /// <summary>
        /// Shared by every NarrowMenuItem in the process, not held per menu. While it is true,
        /// IsSelected changes skip the handler, which lets the handler's own writes and the menu's
        /// header search run without recursion.
        /// </summary>
        private static bool _isUnselectAllMenuItems = false;

        private static void OnIsSelectedChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            if (_isUnselectAllMenuItems)
            {
                return;
            }
            _isUnselectAllMenuItems = true;

            var menuItem = d as NarrowMenuItem;

            // An entry not yet under a NarrowMenu keeps the flag as set, and the guard is released.
            var menu = menuItem.GetParentMenu();
            if (menu == null)
            {
                _isUnselectAllMenuItems = false;
                return;
            }

            // Clearing also resets this entry, so a true value must be written back right after.
            menu.UnselectAllMenuItems();

            if ((bool)e.NewValue)
            {
                menuItem.IsSelected = true;
                // When the value changes, this re-enters NarrowMenu's SelectedItem handler while
                // the flag is still set, so the IsSelected it writes during its header search does
                // not come back here.
                menu.SelectedItem = menuItem;

                // Marking ancestors lets GetSelectedMenuItemFromItems descend from the top level;
                // for example, selecting File > Recent > a.txt leaves File, Recent and a.txt all
                // selected.
                for (var current = System.Windows.LogicalTreeHelper.GetParent(menuItem);
                    current is NarrowMenuItem;
                    current = System.Windows.LogicalTreeHelper.GetParent(current))
                {
                    current = current as NarrowMenuItem;
                    (current as NarrowMenuItem).IsSelected = true;
                }
            }
            _isUnselectAllMenuItems = false;
        }

        /// <summary>
        /// Reports whether any entry at any depth in the given collection is selected, checking
        /// each entry before its sub-items.
        /// </summary>
        private static bool HasSelectedChild(System.Windows.Controls.ItemCollection menuItems)
        {
            foreach (NarrowMenuItem s in menuItems)
            {
                if ((s.IsSelected))
                {
                    return true;
                }

                if (s.HasItems)
                {
                    if (HasSelectedChild(s.Items)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Toggling before base.OnClick means Click handlers already see the updated selection.
        /// Under a NarrowMenu, clicking a selected entry ends with the whole menu cleared.
        /// </summary>
        protected override void OnClick()
        {
            if (IsSelected){
                IsSelected = false;
            }
            else IsSelected = true;


            base.OnClick();

          
        }
        /// <summary>
        /// Clears only the descendants, not the given entry itself, and skips children that are not
        /// NarrowMenuItem.
        /// </summary>
        public static void UnselectAllMenuItems(NarrowMenuItem menuItem)
        {
            foreach (var item in menuItem.Items)
            {
                NarrowMenuItem narrowItem = item as NarrowMenuItem;
                if (narrowItem != null)
                {
                    narrowItem.IsSelected = false;
                    UnselectAllMenuItems(narrowItem);
                }
            }
        }
        /// <summary>
        /// Like the static version, this leaves the entry itself untouched, but it casts every
        /// child, so all children must be NarrowMenuItem.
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


        /// <summary>
        /// Collects every ancestor of type T up the visual tree, nearest first. Any exception
        /// during the walk is shown in a message box, and null is returned instead of a list.
        /// </summary>
        private static List<T> FindVisualParent<T>(DependencyObject obj) where T : DependencyObject
        {
            try
            {
                var neighbors = new List<T>();

                var parent = System.Windows.Media.VisualTreeHelper.GetParent(obj);
                if (parent != null && parent is T)
                {
                    neighbors.Add((T)parent);
                    var res = FindVisualParent<T>(parent);
                    if (res != null)
                    {
                        neighbors.AddRange(res);
                    }
                }
                else if (parent != null)
                {
                    var res = FindVisualParent<T>(parent);
                    if (res != null)
                    {
                        neighbors.AddRange(res);
                    }
                }

                return neighbors;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return null;
            }
        }

        /// <summary>
        /// Climbs logical parents until a NarrowMenu is reached. Where the logical chain ends
        /// first, it takes the nearest NarrowMenu above that point in the visual tree, or null if
        /// there is none.
        /// </summary>
        public static NarrowMenu GetParentMenu(NarrowMenuItem menuItem)
        {
            DependencyObject menu = menuItem;
            while (!(menu is NarrowMenu))
            {
                if (System.Windows.LogicalTreeHelper.GetParent(menu) == null)
                {
                    var menu2 = FindVisualParent<NarrowMenu>(menu).FirstOrDefault();
                    if (menu2 != null ) return menu2;
                    else
                        return null;
                }
                menu = System.Windows.LogicalTreeHelper.GetParent(menu);
            }
            return (NarrowMenu)(menu);
        }
        public NarrowMenu GetParentMenu()
        {
            DependencyObject menu = this;
            while (!(menu is NarrowMenu))
            {
                if (System.Windows.LogicalTreeHelper.GetParent(menu) == null)
                {
                    var menu2 = FindVisualParent<NarrowMenu>(menu).FirstOrDefault();
                    if (menu2 != null) return menu2;
                    else
                        return null;
                }
                menu = System.Windows.LogicalTreeHelper.GetParent(menu);
            }
            return (NarrowMenu)(menu);
        }
        /// <summary>
        /// A childless entry answers for itself; otherwise the search follows selected entries down
        /// from its children.
        /// </summary>
        public NarrowMenuItem GetSelectedMenuItem()
        {
            if (this.Items == null || this.Items.Count == 0)
            {
                if (this.IsSelected) return this;
                else return null; }
            else
            {
                return GetSelectedMenuItemFromItems(this.Items);
            }


        }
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

    }

}
