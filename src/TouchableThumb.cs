/*
 * Lets a Thumb be dragged by touch, raising the same DragStarted, DragDelta and DragCompleted
 * events a mouse drag raises. Touch down records the start point in the thumb's own coordinates
 * and captures the mouse. Touch move reports the offset from that start point. Touch up releases
 * capture and reports the final offset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DordeRen.Controls
{
    public class TouchableThumb : Thumb
    {
        /// <summary>
        /// Touch point relative to the thumb at touch down; DragDelta offsets are measured from it.
        /// </summary>
        private Point _originThumbPoint;
        private Point _originScreenCoordPosition;
        private Point _previousScreenCoordPosition;
        protected override void OnTouchDown(TouchEventArgs e)
        {
            if (!IsDragging)
            {
                e.Handled = true;
                Focus();
                CaptureMouse();
                IsDragging = true;

                _originThumbPoint = e.GetTouchPoint(this).Position;
                // All three points start equal, so the first move to any other position counts as
                // a change.
                _previousScreenCoordPosition = _originScreenCoordPosition = _originThumbPoint;
                bool dragStartedSucceeded = true;
                // If a DragStarted handler throws, the finally block cancels the drag before the
                // exception propagates.
                try
                {
                    RaiseEvent(new DragStartedEventArgs(_originThumbPoint.X, _originThumbPoint.Y));
                    dragStartedSucceeded = false;
                }
                finally
                {
                    if (dragStartedSucceeded)
                    {
                        CancelDrag();
                    }
                }
            }
            base.OnTouchDown(e);
        }

        protected override void OnTouchUp(TouchEventArgs e)
        {
            // Only ends a drag for which this thumb still holds capture; a drag cancelled earlier
            // raises no DragCompleted here.
            if (IsMouseCaptured && IsDragging)
            {
                e.Handled = true;
                IsDragging = false;
                ReleaseMouseCapture();
                var point = e.GetTouchPoint(this).Position;
                RaiseEvent(new DragCompletedEventArgs(point.X - _originScreenCoordPosition.X, point.Y - _originScreenCoordPosition.Y, false));
            }

            base.OnTouchUp(e);
        }

        protected override void OnTouchMove(TouchEventArgs e)
        {
            base.OnTouchMove(e);
            if (!IsDragging)
            {
                return;
            }

            var origin = e.GetTouchPoint(this).Position;
            var current = e.GetTouchPoint(this).Position;
            // Repeated move events at the same position raise no DragDelta; starting at (10,5) and
            // moving to (14,5) gives a delta of (4,0).
            if (current != _previousScreenCoordPosition)
            {
                _previousScreenCoordPosition = current;
                e.Handled = true;
                RaiseEvent(new DragDeltaEventArgs(origin.X - _originThumbPoint.X, origin.Y - _originThumbPoint.Y));
            }
        }
    }
}
