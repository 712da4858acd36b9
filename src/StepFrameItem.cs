/*
 * Step container for StepFrame, holding a 1-based Index set by the frame, a Status the frame
 * drives and a per-step CanPrevStep that feeds the frame's Prev button. Every item is disabled on
 * creation and every Status change keeps it disabled, so a step cannot be selected by clicking its
 * header. Becoming selected marks the item UnderWay, and changing CanPrevStep makes the owning
 * frame recompute its buttons.
 */
using DordeRen.Data;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DordeRen.Controls
{
    /// <summary>
    /// Tab表示的项
    /// </summary>
    public class StepFrameItem : TabItem
    {
        public StepFrameItem()
        {
            this.IsEnabled = false;
        }
        /// <summary>
        /// Position counted from 1 by the frame's generator handler; -1 means it has not been
        /// numbered yet, and the internal setter limits assignment to this assembly.
        /// </summary>
        public static readonly DependencyProperty IndexProperty =
        DependencyProperty.Register("Index", typeof(int), typeof(StepFrameItem),
            new PropertyMetadata(-1));
        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            internal set { SetValue(IndexProperty, value); }
        }

        public static readonly DependencyProperty StatusProperty =
        DependencyProperty.Register("Status", typeof(StepStatus), typeof(StepFrameItem),
            new PropertyMetadata(StepStatus.Waiting, new PropertyChangedCallback(OnStatusChanged)));

        /// <summary>
        /// Adds a selection callback on top of the inherited IsSelected property so that selection
        /// drives Status.
        /// </summary>
        public static readonly DependencyProperty SelectedProperty =
           Selector.IsSelectedProperty.AddOwner(typeof(StepFrameItem),
           new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure |
               FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal, new
               PropertyChangedCallback(OnSelectedChanged)));



        private static void OnSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StepFrameItem item = (StepFrameItem)d;
            if (item.IsSelected)
            {
                item.Status = StepStatus.UnderWay;
            }
        }

        /// <summary>
        /// Each of the three statuses sets IsEnabled to false, so the item stays disabled whichever
        /// status it reaches.
        /// </summary>
        private static void OnStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StepFrameItem item = (StepFrameItem)d;
            if (item.Status == StepStatus.Waiting)
            {
                item.IsEnabled = false;
            }
            if (item.Status == StepStatus.Complete)
            {
                item.IsEnabled = false;
            }
            if (item.Status == StepStatus.UnderWay)
            {
                item.IsEnabled = false;
            }
        }

        //步骤完成状态属性。
        public StepStatus Status
        {
            get { return (StepStatus)GetValue(StatusProperty); }
            internal set { SetValue(StatusProperty, value); }
        }


        /// <summary>
        /// Owning StepFrame, or null when the item is not a container inside one.
        /// </summary>
        private StepFrame StepFrameParent
        {
            get
            {
                return ItemsControl.ItemsControlFromItemContainer(this) as StepFrame;
            }
        }
        public static readonly DependencyProperty CanPrevStepProperty =
        DependencyProperty.Register("CanPrevStep", typeof(bool), typeof(StepFrameItem),
             new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnCanPrevStepChanged)));
        public bool CanPrevStep
        {
            get { return (bool)GetValue(CanPrevStepProperty); }
            set { SetValue(CanPrevStepProperty, value); }
        }
        /// <summary>
        /// Lets a single step block going back: any change makes the owning frame rerun
        /// UpdateButtonState, and an item without a frame does nothing.
        /// </summary>
        private static void OnCanPrevStepChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StepFrameItem item = (StepFrameItem)d;
            if (item != null)
            {
                var frame = item.StepFrameParent;
                frame?.UpdateButtonState();
            }
        }
    }
}
