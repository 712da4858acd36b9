/*
 * Turns a tab control into a step wizard whose position is the StepIndex dependency property.
 * Every write is clamped by CoerceStepIndex, and then OnStepIndexChanged marks earlier containers
 * Complete, later ones Waiting and the current one UnderWay, selects the tab, raises StepChanged
 * and refreshes the buttons through UpdateButtonState. The Prev, Next and Reback template buttons,
 * their touch handlers and the Next/Prev commands all drive StepIndex; the button handlers also
 * skip hidden items, and Next on the last step raises Complete instead. A selection change writes
 * SelectedIndex back into StepIndex, while NeedVerify and CanNextStep together hold the forward
 * gate that outside validation must open.
 */
using DordeRen.Commands;
using DordeRen.Data;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace DordeRen.Controls
{
    /// <summary>
    /// Tab控件 
    /// </summary>
    [DefaultEvent(nameof(StepChanged))]
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(StepFrameItem))]
    [TemplatePart(Name = "PART_ButtonPrev", Type = typeof(Button))]
    [TemplatePart(Name = "PART_ButtonNext", Type = typeof(Button))]
    [TemplatePart(Name = "PART_ButtonReback", Type = typeof(Button))]
    [TemplatePart(Name = "PART_SelectedContentHost", Type = typeof(ContentPresenter))]
    public class StepFrame : System.Windows.Controls.TabControl
    {
        #region Private Field
        /// <summary>
        /// Names of the template parts read in OnApplyTemplate; a template without one of them
        /// leaves the matching button field null.
        /// </summary>
        private const string ElementButtonPrev = "PART_ButtonPrev";
        private const string ElementButtonNext = "PART_ButtonNext";
        private const string ElementButtonReback = "PART_ButtonReback";
        /// <summary>
        /// Buttons from the current template; they stay null until OnApplyTemplate runs or when the
        /// part is absent, and UpdateButtonState returns early while the Prev button is null.
        /// </summary>
        Button _buttonPrev = null;
        Button _buttonNext = null;
        Button _buttonReback = null;
        private const string SelectedContentHostTemplateName = "PART_SelectedContentHost";
        /// <summary>
        /// Step requested while the item list was still empty, stored by CoerceStepIndex and
        /// applied once containers are generated; -1, like any value not above 0, means nothing is
        /// pending.
        /// </summary>
        private int _oriStepIndex = -1;
        #endregion
        #region Construction
        public StepFrame()
        {
            // The Next and Prev commands move one step through Next() and Prev() and mark the
            // command handled so it stops routing here.
            this.CommandBindings.Add(new CommandBinding(ControlCommands.Next,
                                  new ExecutedRoutedEventHandler((s, e) =>
                                  {
                                      this.Next();
                                      e.Handled = true;

                                  })));
            this.CommandBindings.Add(new CommandBinding(ControlCommands.Prev,
                                 new ExecutedRoutedEventHandler((s, e) =>
                                 {
                                     this.Prev();
                                     e.Handled = true;
                                 })));
            // Removing before adding keeps the generator handler attached exactly once.
            ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;
            ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
        }

        /// <summary>
        /// Reattaches the button handlers each time a template is applied; unsubscribing before
        /// subscribing keeps a button that is seen again from firing its handler twice.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _buttonPrev = GetTemplateChild(ElementButtonPrev) as Button;
            _buttonNext = GetTemplateChild(ElementButtonNext) as Button;
            _buttonReback = GetTemplateChild(ElementButtonReback) as Button;
            if (_buttonPrev != null)
            {
                _buttonPrev.Click -= ButtonPrev_OnClick;
                _buttonPrev.Click += ButtonPrev_OnClick;
                _buttonPrev.TouchDown -= ButtonPrev_TouchDown;
                _buttonPrev.TouchDown += ButtonPrev_TouchDown;
            }
            if (_buttonNext != null)
            {
                _buttonNext.Click -= ButtonNext_OnClick;
                _buttonNext.Click += ButtonNext_OnClick;
                _buttonNext.TouchDown -= ButtonNext_TouchDown;
                _buttonNext.TouchDown += ButtonNext_TouchDown;
            }
            if (_buttonReback != null)
            {
                _buttonReback.Click -= ButtonReback_OnClick;
                _buttonReback.Click += ButtonReback_OnClick;
                _buttonReback.TouchDown -= ButtonReback_TouchDown;
                _buttonReback.TouchDown += ButtonReback_TouchDown;
            }
            // With verification on, a freshly applied template starts with the forward step
            // blocked until something sets CanNextStep to true.
            if (NeedVerify)
            {
                CanNextStep = false;
            }
        }
        #endregion
        #region Property
        //回退按钮允许显示 
        public static readonly DependencyProperty CanRebackStepProperty =
            DependencyProperty.Register(
            "CanRebackStep", typeof(Visibility), typeof(StepFrame),
               new FrameworkPropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Visibility for the Reback button, collapsed by default; this class only stores it and
        /// never reads it.
        /// </summary>
        public Visibility CanRebackStep
        {
            get { return (Visibility)GetValue(CanRebackStepProperty); }
            set { SetValue(CanRebackStepProperty, value); }
        }
        //可进入下一步DependencyProperty
        public static DependencyProperty CanNextStepProperty =
            DependencyProperty.Register("CanNextStep", typeof(bool), typeof(StepFrame),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null,
                new CoerceValueCallback(CoerceCanNextStep)));
        /// <summary>
        /// Forward gate, two-way by default so validation code can bind to it; the coerce callback
        /// turns it into true whenever NeedVerify is false.
        /// </summary>
        public bool CanNextStep
        {
            get { return (bool)GetValue(CanNextStepProperty); }
            set { SetValue(CanNextStepProperty, value); }
        }
        /// <summary>
        /// Example: with NeedVerify false, setting CanNextStep to false still yields true; with
        /// NeedVerify true the requested value passes unchanged.
        /// </summary>
        private static object CoerceCanNextStep(DependencyObject d, object baseValue)
        {
            StepFrame instance = d as StepFrame;
            if (!instance.NeedVerify)
            {
                return true;
            }
            return baseValue;
        }
        //需要验证DependencyProperty
        public static DependencyProperty NeedVerifyProperty =
            DependencyProperty.Register("NeedVerify", typeof(bool), typeof(StepFrame),
                new FrameworkPropertyMetadata(true, NeedVerifyChanged));
        /// <summary>
        /// Turning verification on closes the forward gate and turning it off opens it;
        /// NeedVerifyChanged runs only on a change, so with the default of true the gate is first
        /// closed by OnApplyTemplate.
        /// </summary>
        public bool NeedVerify
        {
            get { return (bool)GetValue(NeedVerifyProperty); }
            set { SetValue(NeedVerifyProperty, value); }
        }
        private static void NeedVerifyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StepFrame frame = (StepFrame)d;
            if (frame.NeedVerify)
            {
                frame.CanNextStep = false;
            }
            else
            {
                frame.CanNextStep = true;
            }
        }
        //可进入上一步DependencyProperty
        public static readonly DependencyProperty CanPrevStepProperty =
        DependencyProperty.Register("CanPrevStep", typeof(bool), typeof(StepFrame),
             new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
             new PropertyChangedCallback(OnCanPrevStepChanged)));
        /// <summary>
        /// Frame-wide permission to go back, combined with each selected item's own CanPrevStep.
        /// </summary>
        public bool CanPrevStep
        {
            get { return (bool)GetValue(CanPrevStepProperty); }
            set { SetValue(CanPrevStepProperty, value); }
        }
        /// <summary>
        /// Applies the new permission to the Prev button at once: disabled on step 0, otherwise
        /// enabled only when both this value and the selected container's CanPrevStep are true.
        /// Nothing happens before the template supplies the button.
        /// </summary>
        private static void OnCanPrevStepChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StepFrame frame = (StepFrame)d;
            if (frame != null && frame._buttonPrev != null)
            {
                if (frame.StepIndex == 0)
                {
                    frame._buttonPrev.IsEnabled = false;
                }
                else
                {
                    frame._buttonPrev.IsEnabled = (bool)e.NewValue && frame.ItemContainerGenerator.ContainerFromItem(frame.SelectedItem) is StepFrameItem selected && selected.CanPrevStep;
                }
            }
        }

        #endregion
        #region Method-Private
        /// <summary>
        /// Runs on each generator status change. Once containers exist, it numbers every
        /// StepFrameItem from 1 (the container at index 0 gets Index 1). It then either applies a
        /// step requested before items existed or reapplies the current step, so statuses and
        /// buttons match the new containers.
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            if (this.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                int count = this.Items.Count;
                if (count <= 0)
                    return;
                for (int index = 0; index < count; ++index)
                {
                    if (this.ItemContainerGenerator.ContainerFromIndex(index) is StepFrameItem tabItem)
                    {
                        tabItem.Index = index + 1;
                    }
                }
                if (_oriStepIndex > 0)
                {
                    // This write is coerced again, now against the real item count, and the
                    // pending value is cleared so it is used only once.
                    this.StepIndex = this._oriStepIndex;
                    this._oriStepIndex = -1;
                }
                else
                {
                    OnStepIndexChanged(this.StepIndex);
                }
            }
        }
        #endregion
        #region Overrides
        /// <summary>
        /// After each visual child change, visible items whose type is exactly StepFrameItem get
        /// their style chosen again from ItemContainerStyleSelector. Subclasses are skipped, and so
        /// are generated containers, since they are not in Items. With no selector, their Style is
        /// cleared to null.
        /// </summary>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            int num = Items.Count;
            for (int i = 0; i < num; i++)
            {
                if (Items[i].GetType() == typeof(StepFrameItem))
                {
                    StepFrameItem tabItem = (StepFrameItem)Items[i];
                    if (tabItem.Visibility == Visibility.Visible)
                    {
                        tabItem.Style = this.ItemContainerStyleSelector == null ? null : this.ItemContainerStyleSelector.SelectStyle(tabItem, this);
                    }
                }
            }
        }

        /// <summary>
        /// Items that already are StepFrameItem serve as their own containers; any other item is
        /// wrapped in a new StepFrameItem by GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is StepFrameItem);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new StepFrameItem();
        }
        #endregion
        #region Event
        #region StepChanged
        //步骤改变事件Event
        public static readonly RoutedEvent StepChangedEvent = EventManager.RegisterRoutedEvent(
              "StepChanged", RoutingStrategy.Bubble, typeof(EventHandler<FunctionEventArgs<int>>), typeof(StepFrame));
        /// <summary>
        /// Bubbling event raised by OnStepIndexChanged; Info carries the index that was selected,
        /// which is one past the requested step when that step's item is hidden.
        /// </summary>
        [Category("Behavior")]
        public event EventHandler<FunctionEventArgs<int>> StepChanged
        {
            add { AddHandler(StepChangedEvent, value); }
            remove { RemoveHandler(StepChangedEvent, value); }
        }



        // Using a DependencyProperty as the backing store for stepIndex.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StepIndexProperty =
            DependencyProperty.Register("StepIndex", typeof(int), typeof(StepFrame),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(OnStepIndexChanged), new CoerceValueCallback(CoerceStepIndex)));
        /// <summary>
        /// Current step, zero-based and two-way by default; every write goes through
        /// CoerceStepIndex before OnStepIndexChanged runs.
        /// </summary>
        public int StepIndex
        {
            get { return (int)GetValue(StepIndexProperty); }
            set { SetValue(StepIndexProperty, value); }
        }

        /// <summary>
        /// Clamps a requested step into the item range. Example with 5 items: -2 becomes 0, 7
        /// becomes 4 and 3 stays 3. With no items, any positive value is remembered in
        /// _oriStepIndex and 0 is returned, so a step bound before the items load is applied later
        /// by the generator handler.
        /// </summary>
        private static object CoerceStepIndex(DependencyObject d, object basevalue)
        {
            var stepfrm = ((StepFrame)d);
            var value = (int)basevalue;
            if (stepfrm.Items.Count == 0 && value > 0)
            {
                stepfrm._oriStepIndex = value;
                return 0;
            }
            if (value < 0)
            {
                return 0;
            }
            if (value >= stepfrm.Items.Count)
            {
                return stepfrm.Items.Count == 0 ? 0 : stepfrm.Items.Count - 1;
            }
            return basevalue;
        }

        private static void OnStepIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StepFrame frame = (StepFrame)d;
            // Forwards the coerced value to the instance overload.
            frame.OnStepIndexChanged((int)e.NewValue);
        }
        /// <summary>
        /// 根据当前步骤设置相应的状态
        /// </summary>
        /// <param name="stepIndex"></param>
        private void OnStepIndexChanged(int stepIndex)
        {
            // Containers before the step are marked Complete and those after it Waiting; an index
            // whose container is not generated yet is skipped, and the generator handler calls
            // this again once containers exist.
            for (int i = 0; i < stepIndex; i++)
            {
                var preitem = this.ItemContainerGenerator.ContainerFromIndex(i) as StepFrameItem;
                if (preitem != null)
                {
                    preitem.Status = StepStatus.Complete;
                }
            }
            for (int i = stepIndex + 1; i < this.Items.Count; i++)
            {
                var nextitem = this.ItemContainerGenerator.ContainerFromIndex(i) as StepFrameItem;
                if (nextitem != null)
                {
                    nextitem.Status = StepStatus.Waiting;
                }
            }
            // A hidden current item is not marked UnderWay; instead the next index is selected.
            // Example: step 2 with item 2 collapsed selects index 3 and reports 3 in StepChanged.
            StepFrameItem item = this.ItemContainerGenerator.ContainerFromIndex(stepIndex) as StepFrameItem;
            if (item != null)
            {
                if (item.Visibility != Visibility.Visible)
                {
                    stepIndex++;
                }
                else
                {
                    item.Status = StepStatus.UnderWay;
                }
            }
            // The tab is selected before StepChanged is raised and before the buttons are
            // refreshed, so handlers and UpdateButtonState see the new selection.
            this.SelectedIndex = stepIndex;
            this.RaiseEvent(new FunctionEventArgs<int>(StepChangedEvent, this) { Info = stepIndex });
            UpdateButtonState();

        }
        /// <summary>
        /// Recomputes the Prev button, the forward gate and the Next caption for the current
        /// StepIndex, and does nothing until the template has supplied the Prev button. CanNextStep
        /// is cleared first whenever NeedVerify is set, so the later branches leave it false under
        /// verification and true otherwise. Each step change therefore needs fresh validation
        /// before moving on.
        /// </summary>
        public void UpdateButtonState()
        {
            if (_buttonPrev == null)
                return;
            int index = this.StepIndex;
            if (this.NeedVerify)
            {
                this.CanNextStep = false;
            }
            // Step 0 never allows going back.
            if (index == 0)
            {
                this._buttonPrev.IsEnabled = false;
                if (this.NeedVerify && !CanNextStep)
                {
                    this.CanNextStep = false;
                }
                else
                {
                    this.CanNextStep = true;
                }
            }
            // For a later step, Prev is enabled only if at least one earlier container is visible
            // and both the frame's and the selected item's CanPrevStep allow it. Example: at step
            // 2 with items 0 and 1 collapsed, nothing visible lies behind, so Prev stays disabled.
            if (index > 0 && index <= this.Items.Count - 1)
            {
                bool firstShow = false;
                for (int i = 0; i < index; i++)
                {
                    if (this.ItemContainerGenerator.ContainerFromIndex(i) is StepFrameItem item)
                    {
                        if (item.Visibility == Visibility.Visible)
                        {
                            firstShow = firstShow || true;
                        }
                    }
                }
                this._buttonPrev.IsEnabled = firstShow && this.CanPrevStep && (this.ItemContainerGenerator.ContainerFromItem(this.SelectedItem) as StepFrameItem).CanPrevStep;
                if (this.NeedVerify && !this.CanNextStep)
                {
                    this.CanNextStep = false;
                }
                else
                {
                    this.CanNextStep = true;
                }
            }
            // The last step shows the localized finish text on the Next button, because clicking
            // it there raises Complete; every other step shows the next-step text.
            if (index == this.Items.Count - 1)
            {
                _buttonNext.Content = DordeRen.Language.LangGet.GetMessage("ControlStepFrameFinished");

            }
            else
            {
                this._buttonNext.Content = DordeRen.Language.LangGet.GetMessage("ControlNextStep");
            }
        }
        /// <summary>
        /// Adds this type as an owner of SelectedItem to get a change callback, which keeps
        /// StepIndex following the selection.
        /// </summary>
        public static readonly DependencyProperty SelectedStepItemProperty =
             Selector.SelectedItemProperty.AddOwner(typeof(StepFrame), new
                 FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnSelectedStepItemChanged)));

        /// <summary>
        /// Copies SelectedIndex into StepIndex after a selection change; when the first item is
        /// selected but hidden, it runs the Next handler first so the frame moves past it.
        /// </summary>
        private static void OnSelectedStepItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StepFrame frame = (StepFrame)d;
            if (frame.SelectedIndex == 0)
            {
                if (frame.Items[frame.SelectedIndex] is StepFrameItem item)
                {
                    if (item.Visibility != Visibility.Visible)
                    {
                        frame.ButtonNext_OnClick(null, null);
                    }

                }
            }
            frame.StepIndex = frame.SelectedIndex;
        }
        /// <summary>
        /// Raises Complete on the last step, with Info set to the item count. Otherwise it moves
        /// forward one step and repeats while the reached container is hidden, so runs of hidden
        /// steps are skipped. Example: with 4 items at step 1 and item 2 collapsed, it ends on step
        /// 3.
        /// </summary>
        private void ButtonNext_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.StepIndex == this.Items.Count - 1)
            {
                this.RaiseEvent(new FunctionEventArgs<object>(CompleteEvent, this) { Info = this.Items.Count });
            }
            else if (this.StepIndex < this.Items.Count - 1)
            {
                StepIndex++;
                if (this.ItemContainerGenerator.ContainerFromIndex(this.StepIndex) is StepFrameItem item)
                {
                    if (item.Visibility != Visibility.Visible)
                    {
                        ButtonNext_OnClick(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Touch runs the same logic as a click. The handlers never read sender or args, so passing
        /// null is enough. The touch is marked handled, so it is not also promoted to a click.
        /// </summary>
        private void ButtonNext_TouchDown(object sender, TouchEventArgs e)
        {
            ButtonNext_OnClick(null, null);
            e.Handled = true;
        }

        private void ButtonReback_OnClick(object sender, RoutedEventArgs e)
        {
            // Reback only raises the bubbling Reback event and leaves StepIndex unchanged.
            this.RaiseEvent(new FunctionEventArgs<object>(RebackEvent, this));
        }

        private void ButtonReback_TouchDown(object sender, TouchEventArgs e)
        {
            ButtonReback_OnClick(null, null);
            e.Handled = true;
        }


        /// <summary>
        /// Moves back one step and repeats while the reached container is hidden, but stops at step
        /// 0 without checking its visibility; coercion keeps a decrement from step 0 at 0.
        /// </summary>
        private void ButtonPrev_OnClick(object sender, RoutedEventArgs e)
        {
            StepIndex--;
            if (this.StepIndex == 0)
            {
                return;
            }
            else if (this.ItemContainerGenerator.ContainerFromIndex(this.StepIndex) is StepFrameItem item)
            {
                if (item.Visibility != Visibility.Visible)
                {
                    ButtonPrev_OnClick(null, null);
                }
            }
        }

        private void ButtonPrev_TouchDown(object sender, TouchEventArgs e)
        {
            ButtonPrev_OnClick(null, null);
            e.Handled = true;
        }

        #region Complete
        /// <summary>
        /// Bubbling event raised when Next is pressed on the last step; Info holds the item count.
        /// </summary>
        public static readonly RoutedEvent CompleteEvent = EventManager.RegisterRoutedEvent(
            nameof(Complete), RoutingStrategy.Bubble,
            typeof(EventHandler<FunctionEventArgs<object>>), typeof(StepFrame));
        public event EventHandler<FunctionEventArgs<object>> Complete
        {
            add { AddHandler(CompleteEvent, value); }
            remove { RemoveHandler(CompleteEvent, value); }
        }
        #endregion
        #region Reback
        /// <summary>
        /// Bubbling event raised by the Reback button, carrying no Info.
        /// </summary>
        public static readonly RoutedEvent RebackEvent = EventManager.RegisterRoutedEvent(
            nameof(Reback), RoutingStrategy.Bubble,
            typeof(EventHandler<FunctionEventArgs<object>>), typeof(StepFrame));

        public event EventHandler<FunctionEventArgs<object>> Reback
        {
            add { AddHandler(RebackEvent, value); }
            remove { RemoveHandler(RebackEvent, value); }
        }
        #endregion
        #endregion
        #endregion
        #region IsStepButtonEnabled      
        /// <summary>
        /// Stored flag with no logic in this class, available for template bindings.
        /// </summary>
        public static readonly DependencyProperty IsStepButtonEnabledProperty =
                DependencyProperty.Register("IsStepButtonEnabled", typeof(bool), typeof(StepFrame), new PropertyMetadata(true));

        public bool IsStepButtonEnabled
        {
            get { return (bool)GetValue(IsStepButtonEnabledProperty); }
            set { SetValue(IsStepButtonEnabledProperty, value); }
        }
        #endregion
        //内容呈现Host
        internal ContentPresenter SelectedContentPresenter
        {
            get
            {
                // Looked up on every read, so it is null before the template is applied or when
                // the template has no PART_SelectedContentHost.
                return GetTemplateChild(SelectedContentHostTemplateName) as ContentPresenter;
            }
        }
        #region Method-Public
        //前进一步
        public void Next()
        {
            // Used by the Next command; unlike the Next button it neither skips hidden steps nor
            // raises Complete, and coercion holds it at the last step.
            StepIndex++;
        }
        //回退一步
        public void Prev()
        {
            // Coercion holds it at 0, and hidden steps are not skipped here.
            StepIndex--;
        }
        #endregion
    }
}
