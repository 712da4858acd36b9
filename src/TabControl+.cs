/*
 * Value converters for tab strip layout, plus a text box that validates itself. TabItemConverter
 * stacks a header's characters vertically, and the two Dock converters show one of two tab strips
 * depending on whether tabs are docked horizontally or vertically; all three work one way only.
 * HitTextBox reruns VerifyData on every text change and publishes the outcome through IsError,
 * ErrorStr and ResultType. It uses a supplied VerifyFunc or rules read from InfoElement attached
 * values and TextType.
 */
using DordeRen.Data;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DordeRen.Controls
{
    public class TabItemConverter : IValueConverter
    {
        /// <summary>
        /// Puts a line break between each pair of characters so a header reads top to bottom;
        /// example: "Step" becomes S, t, e, p on four lines with no trailing break, and an empty
        /// string stays empty.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tabname = value.ToString();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < tabname.Length; i++)
            {
                if (i < tabname.Length - 1)
                {
                    sb.Append(tabname[i]);
                    sb.Append("\n");
                }
                else
                {
                    sb.Append(tabname[i]);
                }

            }
            return sb.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new NotSupportedException();
        }
    }
    public class TabStripTopBottomConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Visible only for Top or Bottom docking; null, Left and Right all give Collapsed.
            if (value == null)
                return Visibility.Collapsed;
            Dock dock = (Dock)value;
            if (dock == Dock.Top || dock == Dock.Bottom)
                return Visibility.Visible;
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    public class TabStripLeftRightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Mirror of the top/bottom converter: Visible only for Left or Right docking,
            // Collapsed for null and the rest.
            if (value == null)
                return Visibility.Collapsed;
            Dock dock = (Dock)value;
            if (dock == Dock.Left || dock == Dock.Right)
                return Visibility.Visible;
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    public class HitTextBox : TextBox
    {
        public HitTextBox() : base()
        {
            // At design time the box starts in the failed state with the empty-field message.
            if (Tools.DesignerHelper.IsInDesignMode)
            {
                IsError = true;
                ErrorStr = DordeRen.Language.LangGet.GetMessage("ControlCannotEmpty");
                ResultType = Data.ResultType.Failed;
            }
        }
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Validates after every text change, whether typed or set in code, once the base class
            // has handled it.
            base.OnTextChanged(e);
            this.VerifyData();
        }
        /// <summary>
        /// When set, this replaces all built-in rules, and its result alone decides the error
        /// state.
        /// </summary>
        public Func<string, OperationResult<bool>> VerifyFunc { get; set; }
        #region property
        public static readonly DependencyProperty IsErrorProperty =
           DependencyProperty.Register("IsError", typeof(bool), typeof(HitTextBox),
           new PropertyMetadata(false));
        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }

            set { SetValue(IsErrorProperty, value); }
        }
        public static readonly DependencyProperty ResultTypeProperty =
          DependencyProperty.Register("ResultType", typeof(ResultType), typeof(HitTextBox),
          new PropertyMetadata(ResultType.None));
        public ResultType ResultType
        {
            get { return (ResultType)GetValue(ResultTypeProperty); }

            set { SetValue(ResultTypeProperty, value); }
        }
        //错误提示文本属性
        public static readonly DependencyProperty ErrorStrProperty =
          DependencyProperty.Register("ErrorStr", typeof(string), typeof(HitTextBox),
          new PropertyMetadata(null));
        public string ErrorStr
        {
            get { return (string)GetValue(ErrorStrProperty); }

            set { SetValue(ErrorStrProperty, value); }
        }
        //文本类型属性
        public static readonly DependencyProperty TextTypeProperty =
          DependencyProperty.Register("TextType", typeof(TextType), typeof(HitTextBox),
          new PropertyMetadata(TextType.Common));
        public TextType TextType
        {
            get { return (TextType)GetValue(TextTypeProperty); }

            set { SetValue(TextTypeProperty, value); }
        }
        #endregion

        /// <summary>
        /// Decides the result in this order. VerifyFunc wins if present. Otherwise non-empty text
        /// is checked by TextType: an InfoElement regex pattern is used when set, the type's own
        /// check when not, and Common text passes. Empty text fails only when InfoElement marks the
        /// box as necessary.
        /// </summary>
        public virtual void VerifyData()
        {
            OperationResult<bool> operationResult;
            if (VerifyFunc != null)
            {
                operationResult = VerifyFunc(this.Text);
            }
            else
            {
                if (!string.IsNullOrEmpty(this.Text))
                {
                    if (this.TextType != TextType.Common)
                    {
                        var regexPattern = InfoElement.GetRegexPattern(this);
                        if (string.IsNullOrEmpty(regexPattern))
                        {
                            // Without a custom pattern the failure message is the type-error text;
                            // with one it is the format-error text.
                            operationResult = RegexJudgment.IsKindOf(this.Text, this.TextType) ? OperationResult.Success() : OperationResult.Failed(DordeRen.Language.LangGet.GetMessage("ControlTypeError"));
                        }
                        else
                        {
                            operationResult = RegexJudgment.IsKindOf(this.Text, regexPattern) ? OperationResult.Success() : OperationResult.Failed(DordeRen.Language.LangGet.GetMessage("ControlFormatError"));
                        }
                    }
                    else
                    {
                        operationResult = OperationResult.Success();
                    }

                }
                else if (InfoElement.GetNecessary(this))
                {
                    operationResult = OperationResult.Failed(DordeRen.Language.LangGet.GetMessage("ControlCannotEmpty"));
                }
                else
                {
                    operationResult = OperationResult.Success();
                }
            }
            // All three outputs come from the same result: IsError is the negation of its Data
            // flag, and ErrorStr and ResultType are overwritten on success too.
            this.IsError = !operationResult.Data;
            this.ErrorStr = operationResult.Message;
            this.ResultType = operationResult.ResultType;
        }

    }
}
