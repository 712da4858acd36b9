/*
 * Lets a Grid's rows and columns each be given as one GridLengthCollection. Setting Rows or
 * Columns rebuilds the matching definitions from the lengths, in order, and the type converter
 * lets markup supply the collection as text.
 */
using DordeRen.Tools;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DordeRen.Controls
{
    public class SimpleGrid : Grid
    {
        private GridLengthCollection _rows;
        private GridLengthCollection _columns;
        public GridLengthCollection Rows
        {
            get { return _rows; }
            set
            {
                // Replacing the collection rebuilds every row from scratch; setting null leaves
                // the grid with no row definitions.
                _rows = value;
                RowDefinitions.Clear();
                if (_rows == null) return;
                foreach (GridLength length in _rows)
                {
                    RowDefinitions.Add(new RowDefinition{Height = length});
                }
            }
        }

        public GridLengthCollection Columns
        {
            get { return _columns; }
            set
            {
                _columns = value;
                if (_columns == null) return;
                ColumnDefinitions.Clear();
                // Each length becomes one ColumnDefinition in collection order, so three lengths
                // give columns 0, 1 and 2.
                foreach (GridLength length in _columns)
                {
                    ColumnDefinitions.Add(new ColumnDefinition{Width = length});
                }
            }
        }
    }

    /// <summary>
    /// XAML attribute text for Rows and Columns is turned into a collection by this converter.
    /// </summary>
    [TypeConverter(typeof(GridLengthCollectionConverter))]
    public class GridLengthCollection : System.Collections.ObjectModel.ReadOnlyCollection<GridLength>
    {
        public GridLengthCollection(System.Collections.Generic.IList<GridLength> lengths) : base(lengths){}
    }
}
