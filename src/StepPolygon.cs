/*
 * Renders one step of a step sequence as a closed polygon sized to the control's actual width and
 * height. ItemMode chooses a 20-unit arrow tip on the right, a 20-unit notch on the left, or both.
 * OnRender rebuilds the geometry on every pass and draws it with the Background brush and a 1-unit
 * BorderBrush pen, applying the FillRule property to the path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DordeRen.Data;

namespace DordeRen.Controls
{
    public class StepPolygon : Control
    {
        private PathGeometry _stepPolygonGeometry;

        public StepPolygon()
        {

        }

        /// <summary>
        /// Selects which outline DefiningGeometry builds; AffectsRender makes a change redraw the
        /// control.
        /// </summary>
        public StepItemMode ItemMode
        {
            get => (StepItemMode)GetValue(ItemModeProperty);
            set => SetValue(ItemModeProperty, value);
        }

        // Using a DependencyProperty as the backing store for ItemMode. 
        public static readonly DependencyProperty ItemModeProperty = DependencyProperty.Register("ItemMode", typeof(StepItemMode), typeof(StepPolygon),
            new FrameworkPropertyMetadata(StepItemMode.DefaultItem, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Validation callback for FillRuleProperty; returning false for a value outside the two
        /// FillRule members makes SetValue throw instead of storing it.
        /// </summary>
        public static bool IsFillRuleValid(object valueObject)
        {
            FillRule vertical = (FillRule)valueObject;
            return vertical == FillRule.EvenOdd || vertical == FillRule.Nonzero;
        }

        // Using a DependencyProperty as the backing store for FillRule. 
        public static readonly DependencyProperty FillRuleProperty =
            DependencyProperty.Register("FillRule", typeof(FillRule), typeof(StepPolygon),
                new FrameworkPropertyMetadata(FillRule.EvenOdd,
                    FrameworkPropertyMetadataOptions.AffectsMeasure
                    | FrameworkPropertyMetadataOptions.AffectsRender),
                    new ValidateValueCallback(IsFillRuleValid));
        public FillRule FillRule
        {
            get
            {
                return (FillRule)GetValue(FillRuleProperty);
            }

            set
            {
                SetValue(FillRuleProperty, value);
            }
        }

        /// <summary>
        /// Builds a new PathGeometry from the current size and mode each time it is read, and keeps
        /// the latest one in _stepPolygonGeometry.
        /// </summary>
        Geometry DefiningGeometry
        {
            get
            {
                var mode = ItemMode;
                var width = this.ActualWidth;
                var height = this.ActualHeight;
                var pointList = new PointCollection();
                // With width 100 and height 40, FirstItem yields (0,0), (80,0), (100,20), (80,40),
                // (0,40): a flat left edge and a point on the right.
                if (mode == StepItemMode.FirstItem)
                {
                    pointList.Add(new Point(0, 0));
                    pointList.Add(new Point(width - 20, 0));
                    pointList.Add(new Point(width, height / 2));
                    pointList.Add(new Point(width - 20, height));
                    pointList.Add(new Point(0, height));
                }
                // LastItem keeps the right edge flat and cuts a notch whose inner point sits 20
                // units in at mid-height, so it fits against the previous item's tip.
                if (mode == StepItemMode.LastItem)
                {
                    pointList.Add(new Point(0, 0));
                    pointList.Add(new Point(width, 0));
                    pointList.Add(new Point(width, height));
                    pointList.Add(new Point(0, height));
                    pointList.Add(new Point(20, height / 2));
                }
                // DefaultItem combines the right tip and the left notch, giving six vertices.
                if (mode == StepItemMode.DefaultItem)
                {
                    pointList.Add(new Point(0, 0));
                    pointList.Add(new Point(width - 20, 0));
                    pointList.Add(new Point(width, height / 2));
                    pointList.Add(new Point(width - 20, height));
                    pointList.Add(new Point(0, height));
                    pointList.Add(new Point(20, height / 2));
                }

                var figure = new PathFigure();
                // If ItemMode matches none of the three cases, the list stays empty and the figure
                // has no segments, so nothing visible is drawn.
                if (pointList.Count > 0)
                {
                    figure.StartPoint = pointList[0];
                    if (pointList.Count > 1)
                    {
                        // Every point after the start becomes part of one stroked polyline;
                        // IsClosed then joins the last point back to the start.
                        var linePoints = new Point[pointList.Count - 1];
                        for (var i = 1; i < pointList.Count; i++)
                        {
                            linePoints[i - 1] = pointList[i];
                        }
                        figure.Segments.Add(new PolyLineSegment(linePoints, true));
                    }
                    figure.IsClosed = true;
                }

                var pathGeometry = new PathGeometry();
                pathGeometry.Figures.Add(figure);
                // Set the Polygon Fill Rule based on what FillRule is set to
                pathGeometry.FillRule = FillRule;

                _stepPolygonGeometry = pathGeometry;
                return _stepPolygonGeometry;
            }
        }

        /// <summary>
        /// Draws directly at the control's own size rather than through a template.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawGeometry(Background, new Pen(BorderBrush, 1), DefiningGeometry);
        }
    }
}
