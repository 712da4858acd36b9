/*
 * Converts comma-separated text into a GridLengthCollection by trimming each item and passing it
 * to one shared GridLengthConverter. For example, "Auto, 2*, 40" yields Auto, a star of 2 and 40
 * pixels, in that order.
 */
using DordeRen.Controls;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace DordeRen.Tools
{
    /// <summary>
    /// Turns markup text such as "Auto,*,2*,40" into a GridLengthCollection, each
    /// comma-separated item through GridLengthConverter.
    /// </summary>
    public class GridLengthCollectionConverter : TypeConverter
    {
        private static readonly GridLengthConverter LengthConverter = new GridLengthConverter();

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                var lengths = text.Split(',')
                    .Select(item => (GridLength)LengthConverter.ConvertFrom(context, culture, item.Trim()))
                    .ToList();
                return new GridLengthCollection(lengths);
            }
            // Other source types go to the base TypeConverter, which throws NotSupportedException
            // for values it cannot convert.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
