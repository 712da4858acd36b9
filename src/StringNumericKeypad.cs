/*
 * Provides an on-screen keypad that edits its own template TextBox instead of sending system
 * keystrokes, and reports the finished text through the bubbling StringConfirm event.
 * OnApplyTemplate scans the StackPanels directly under the grid. There, buttons tagged 0 to 4
 * become case toggle, delete, clear, space and confirm, and every other button inserts its own
 * Content. Typing on the physical keyboard takes a similar route: raw text input is swallowed and
 * PreviewKeyDown maps digits, letters, comma, period and space to input_tb. The shared _shiftState
 * flag sets letter case for both routes, with upper case while it is false.
 */
namespace DordeRen.Controls
{
    using DordeRen.Data;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    public class StringNumericKeypad : Control
    {
        private Grid _grid;
        public TextBox _tb;
        /// <summary>
        /// _ab, _db, _cb, _sb and _confirmButton hold the buttons tagged 0, 1, 2, 3 and 4; if
        /// several buttons share a Tag, the last one scanned is kept.
        /// </summary>
        private Button _ab;
        private Button _cb;
        private Button _db;
        private Button _sb;
        private Button _confirmButton;
        private StackPanel _stack;
        public bool IsFirstManualInput = false;
        /// <summary>
        /// Letter case for typed and clicked letters: false gives upper case, true gives lower
        /// case. The Tag 0 button and Left Shift both flip it, but only the button path calls LowUp
        /// to recase the labels.
        /// </summary>
        private bool _shiftState;
        /// <summary>
        /// Holds the last confirmed text; confirmButton_Click sets it.
        /// </summary>
        public string TextContent { get; set; }

        public override void OnApplyTemplate()
        {

            // Both template parts are required: a missing TextBox makes the handler wiring below
            // throw, and a missing grid makes the foreach throw.
            this._grid = this.GetTemplateChild("S_Grid") as Grid;
            this._tb = this.GetTemplateChild("S_TextB") as TextBox;

            this._tb.PreviewTextInput -= _tb_PreviewTextInput;
            this._tb.PreviewTextInput += _tb_PreviewTextInput;
            this._tb.PreviewKeyDown -= _tb_PreviewKeyDown;
            this._tb.PreviewKeyDown += _tb_PreviewKeyDown;


            // Only Buttons inside StackPanels that are direct children of the grid are wired, so
            // buttons placed anywhere else in the template get no handler; _stack ends up holding
            // the last StackPanel seen.
            foreach (var a in this._grid.Children)
            {
                if (a is StackPanel)
                {
                    this._stack = (StackPanel)a;
                    foreach (var b in this._stack.Children)
                    {
                        if (!(b is Button)) { continue; }
                        var bt = b as Button;

                        // A non-null Tag must parse as an integer or int.Parse throws
                        // FormatException. Tags 0 to 4 pick the function keys, and a null Tag or
                        // any other number makes the button a character key handled by Bt_Click.
                        if (bt.Tag != null && int.Parse(bt.Tag.ToString()) == 0)
                        {
                            this._ab = bt;
                            // Each handler is removed before it is added, so reapplying the
                            // template does not attach it twice.
                            this._ab.Click -= this.ab_Click;
                            this._ab.Click += this.ab_Click;
                        }
                        else if (bt.Tag != null && int.Parse(bt.Tag.ToString()) == 1)
                        {
                            this._db = bt;
                            this._db.Click -= this.db_Click;
                            this._db.Click += this.db_Click;
                        }
                        else if (bt.Tag != null && int.Parse(bt.Tag.ToString()) == 2)
                        {
                            this._cb = bt;
                            this._cb.Click -= this.cb_Click;
                            this._cb.Click += this.cb_Click;
                        }
                        else if (bt.Tag != null && int.Parse(bt.Tag.ToString()) == 3)
                        {
                            this._sb = bt;
                            this._sb.Click -= this.sb_Click;
                            this._sb.Click += this.sb_Click;
                        }
                        else if (bt.Tag != null && int.Parse(bt.Tag.ToString()) == 4)
                        {
                            this._confirmButton = bt;
                            this._confirmButton.Click -= this.confirmButton_Click;
                            this._confirmButton.Click += this.confirmButton_Click;
                        }
                        else
                        {
                            bt.Click -= this.Bt_Click;
                            bt.Click += this.Bt_Click;
                        }
                    }
                }

            }


            if (this._tb != null)
            {
                // Puts the caret after any existing text so that the first keypad input appends.
                this._tb.Select(this._tb.Text.Length, 0);
            }

        }

        /// <summary>
        /// 当文本框中输入字符键时，防止直接输入
        /// </summary>
        private void _tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // PreviewKeyDown has already inserted the character for mapped keys, so this stops the
            // TextBox from adding it a second time. Keys with no mapping, such as NumPad digits or
            // other punctuation, therefore insert nothing at all.
            e.Handled = true;//阻止之后的事件响应，也就是不让直接输入字符
        }

        /// <summary>
        /// 当文本框中输入控制键时的响应
        /// </summary>
        private void _tb_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Space is marked handled here; the switch below still inserts the space itself.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            bool endEntry = false;
            if (this._tb.SelectionStart == this._tb.Text.Length)//判断输入光标是否在文字最末尾，方便下面递增输入位置
                endEntry = true;
            // Any key not listed in the switch reaches default and returns before the caret logic
            // at the bottom, so keys such as Back, Delete and the arrows are left to the TextBox.
            // Key.Return also returns early, after confirming, and so does Left Shift.
            int length = this._tb.SelectionStart;//记录当前输入处的下标
            // Digits and the two punctuation keys insert the same character whatever _shiftState
            // is; letter keys insert upper case unless _shiftState is true.
            switch (e.Key)
            {
                case Key.D0:
                    input_tb(length, "0");
                    break;
                case Key.D1:
                    input_tb(length, "1");
                    break;
                case Key.D2:
                    input_tb(length, "2");
                    break;
                case Key.D3:
                    input_tb(length, "3");
                    break;
                case Key.D4:
                    input_tb(length, "4");
                    break;
                case Key.D5:
                    input_tb(length, "5");
                    break;
                case Key.D6:
                    input_tb(length, "6");
                    break;
                case Key.D7:
                    input_tb(length, "7");
                    break;
                case Key.D8:
                    input_tb(length, "8");
                    break;
                case Key.D9:
                    input_tb(length, "9");
                    break;
                // For example, with _shiftState false, pressing Q inserts "Q"; after one Left
                // Shift press, the same key inserts "q".
                case Key.Q:
                    if (this._shiftState)
                    {
                        input_tb(length, "q");
                    }
                    else
                    {
                        input_tb(length, "Q");
                    }
                    break;
                case Key.W:
                    if (this._shiftState)
                    {
                        input_tb(length, "w");
                    }
                    else
                    {
                        input_tb(length, "W");
                    }
                    break;
                case Key.E:
                    if (this._shiftState)
                    {
                        input_tb(length, "e");
                    }
                    else
                    {
                        input_tb(length, "E");
                    }
                    break;
                case Key.R:
                    if (this._shiftState)
                    {
                        input_tb(length, "r");
                    }
                    else
                    {
                        input_tb(length, "R");
                    }
                    break;
                case Key.T:
                    if (this._shiftState)
                    {
                        input_tb(length, "t");
                    }
                    else
                    {
                        input_tb(length, "T");
                    }


                    break;
                case Key.Y:
                    if (this._shiftState)
                    {
                        input_tb(length, "y");
                    }
                    else
                    {
                        input_tb(length, "Y");
                    }
                    break;
                case Key.U:
                    if (this._shiftState)
                    {
                        input_tb(length, "u");
                    }
                    else
                    {
                        input_tb(length, "U");
                    }
                    break;
                case Key.I:
                    if (this._shiftState)
                    {
                        input_tb(length, "i");
                    }
                    else
                    {
                        input_tb(length, "I");
                    }
                    break;
                case Key.O:
                    if (this._shiftState)
                    {
                        input_tb(length, "o");
                    }
                    else
                    {
                        input_tb(length, "O");
                    }
                    break;
                case Key.P:
                    if (this._shiftState)
                    {
                        input_tb(length, "p");
                    }
                    else
                    {
                        input_tb(length, "P");
                    }
                    break;
                case Key.A:
                    if (this._shiftState)
                    {
                        input_tb(length, "a");
                    }
                    else
                    {
                        input_tb(length, "A");
                    }

                    break;
                case Key.S:
                    if (this._shiftState)
                    {
                        input_tb(length, "s");
                    }
                    else
                    {
                        input_tb(length, "S");
                    }
                    break;
                case Key.D:
                    if (this._shiftState)
                    {
                        input_tb(length, "d");
                    }
                    else
                    {
                        input_tb(length, "D");
                    }
                    break;
                case Key.F:
                    if (this._shiftState)
                    {
                        input_tb(length, "f");
                    }
                    else
                    {
                        input_tb(length, "F");
                    }
                    break;
                case Key.G:
                    if (this._shiftState)
                    {
                        input_tb(length, "g");
                    }
                    else
                    {
                        input_tb(length, "G");
                    }

                    break;
                case Key.H:
                    if (this._shiftState)
                    {
                        input_tb(length, "h");
                    }
                    else
                    {
                        input_tb(length, "H");
                    }
                    break;
                case Key.J:
                    if (this._shiftState)
                    {
                        input_tb(length, "j");
                    }
                    else
                    {
                        input_tb(length, "J");
                    }
                    break;
                case Key.K:
                    if (this._shiftState)
                    {
                        input_tb(length, "k");
                    }
                    else
                    {
                        input_tb(length, "K");
                    }
                    break;
                case Key.L:
                    if (this._shiftState)
                    {
                        input_tb(length, "l");
                    }
                    else
                    {
                        input_tb(length, "L");
                    }
                    break;
                case Key.Z:
                    if (this._shiftState)
                    {
                        input_tb(length, "z");
                    }
                    else
                    {
                        input_tb(length, "Z");
                    }

                    break;
                case Key.X:
                    if (this._shiftState)
                    {
                        input_tb(length, "x");
                    }
                    else
                    {
                        input_tb(length, "X");
                    }
                    break;
                case Key.C:
                    if (this._shiftState)
                    {
                        input_tb(length, "c");
                    }
                    else
                    {
                        input_tb(length, "C");
                    }
                    break;
                case Key.V:
                    if (this._shiftState)
                    {
                        input_tb(length, "v");
                    }
                    else
                    {
                        input_tb(length, "V");
                    }
                    break;
                case Key.B:
                    if (this._shiftState)
                    {
                        input_tb(length, "b");
                    }
                    else
                    {
                        input_tb(length, "B");
                    }
                    break;
                case Key.N:
                    if (this._shiftState)
                    {
                        input_tb(length, "n");
                    }
                    else
                    {
                        input_tb(length, "N");
                    }
                    break;
                case Key.M:
                    if (this._shiftState)
                    {
                        input_tb(length, "m");
                    }
                    else
                    {
                        input_tb(length, "M");
                    }
                    break;
                // Comma and period are the only punctuation keys taken from the physical keyboard,
                // and they ignore _shiftState.
                case Key.OemComma:
                    input_tb(length, ",");
                    break;
                case Key.OemPeriod:
                    input_tb(length, ".");
                    break;
                // The space is inserted here even though the key was marked handled above, and the
                // caret is then moved like any other character.
                case Key.Space:
                    input_tb(length, " ");
                    break;
                // Only the left Shift key toggles case, and unlike ab_Click it does not recase the
                // labels on the buttons. It inserts nothing, so it returns before the caret moves,
                // and a held key's repeats are ignored.
                case Key.LeftShift when !e.IsRepeat:
                    this._shiftState = !_shiftState;
                    // Focus goes back to the TextBox so that later keys keep arriving at this
                    // handler.
                    this._tb.Focus();
                    return;
                case Key.Return:
                    // Confirm runs first and focus then moves to the confirm button; that step
                    // needs a Tag 4 button in the template, or _confirmButton is null and the call
                    // throws.
                    this.confirmButton_Click(sender, e);
                    this._confirmButton.Focus();
                    return;
                default:
                    return;

            }
            // Example: "AB" with the caret at 2 and key C gives "ABC" with the caret at 3, the new
            // end; with the caret at 1, the text becomes "ACB" and the caret moves to 2, just past
            // the new character.
            if (endEntry)
            {
                this._tb.SelectionStart = this._tb.Text.Length;//注意使用selectionLength会出现分不清鼠标选择和输入光标选择的问题
            }
            else
            {
                // If a selection was replaced, length is its start, so the caret lands after the
                // single new character: "ABCD" with "BC" selected and key X gives "AXD" with the
                // caret at 2.
                this._tb.SelectionStart = ++length;//这个是删除时的位置标记+1
                this._tb.SelectionLength = 0;
            }
        }



        /// <summary>
        /// 输入字符到文本框中
        /// </summary>
        /// <param name="CurrentSelectionStart">输入处的下标</param>
        /// <param name="str">输入的字符</param>
        public void input_tb(int CurrentSelectionStart, string str)
        {
            // Assigning SelectedText replaces the current selection with str; with an empty
            // selection, str goes in at the caret.
            if (this._tb.SelectedText != null)
            {
                this._tb.SelectedText = str;        //当文本处于被选中状态
            }
            else
            {
                // Insert puts str at the given index, which must lie between 0 and Text.Length or
                // ArgumentOutOfRangeException is thrown.
                this._tb.Text = this._tb.Text.Insert(CurrentSelectionStart, str);//在当前位置输入
            }
        }

        /// <summary>
        /// 键盘上的确认按键的相应
        /// </summary>
        private void confirmButton_Click(object sender, RoutedEventArgs e)
        {
            // TextContent keeps the confirmed text after the event, so callers can read it back
            // later as well as from the event's Info.
            this.TextContent = this._tb.Text;
            if (this._tb != null)
            {
                // The event bubbles up from this control, so any ancestor can handle
                // StringConfirm; on the Return key path, e is a KeyEventArgs rather than a click's
                // RoutedEventArgs.
                this.RaiseEvent(new FunctionEventArgs<string>(ConfirmEvent, e) { Info = this.TextContent });
            }
        }

        private void cb_Click(object sender, RoutedEventArgs e)
        {
            // Empties the text without refocusing the TextBox; the public Clear method does the
            // same and then gives it focus.
            this._tb.Text = "";
        }

        private void ab_Click(object sender, RoutedEventArgs e)
        {
            // Flips the case used by later insertions, returns focus to the TextBox so physical
            // typing keeps working, and recases the on-screen labels to match.
            this._shiftState = !_shiftState;
            this._tb.Focus();
            this.LowUp();
        }
        private void sb_Click(object sender, RoutedEventArgs e)
        {
            // Inserts at the caret, then moves the caret one place right and collapses the
            // selection so the next key lands after the space.
            input_tb(this._tb.SelectionStart, " ");
            this._tb.SelectionStart++;
            this._tb.SelectionLength = 0;
            this._tb.Focus();
        }

        private void db_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the selection if there is one, otherwise the character before the caret; the
            // caret is set again afterwards because the whole Text is replaced.
            string str = this._tb.Text;
            int length = this._tb.SelectionStart;
            if (this._tb.SelectedText != "")
            {
                // The selected range, SelectionLength characters starting at SelectionStart, is
                // cut out of the saved copy of the text.
                this._tb.Text = str.Substring(0, this._tb.SelectionStart) + str.Substring(this._tb.SelectionStart + this._tb.SelectionLength);
                this._tb.SelectionStart = length - this._tb.SelectedText.Length;
            }
            else
            {
                if (length > 0)
                {
                    // Example: "ABC" with the caret at 2 becomes "AC" with the caret at 1; at
                    // position 0, nothing lies before the caret and the text is left as it is.
                    this._tb.Text = str.Substring(0, length - 1) + str.Substring(length);
                    this._tb.SelectionStart = (length - 1);
                }
                else
                {
                    this._tb.SelectionStart = 0;
                }
            }
            // Focus returns to the TextBox so that the next key press again passes through its
            // handlers.
            this._tb.Focus();
        }
        /// <summary>
        /// 确认输入时触发的事件
        /// </summary>
        public event EventHandler<FunctionEventArgs<string>> StringConfirm
        {
            // Handlers are stored against the routed event ConfirmEvent, so adding a handler in
            // code and handling StringConfirm on an ancestor reach the same event.
            add
            {
                this.AddHandler(ConfirmEvent, value);
            }
            remove
            {
                this.RemoveHandler(ConfirmEvent, value);
            }
        }
        /// <summary>
        /// Registered under the name StringConfirm with bubbling routing; handlers receive
        /// FunctionEventArgs&lt;string&gt;, whose Info is the confirmed text.
        /// </summary>
        public static readonly RoutedEvent ConfirmEvent = EventManager.RegisterRoutedEvent("StringConfirm", RoutingStrategy.Bubble, typeof(EventHandler<FunctionEventArgs<string>>), typeof(StringNumericKeypad));
        /// <summary>
        /// Inserts the clicked button's Content as text, lower-cased when _shiftState is true. With
        /// _shiftState true, a button showing "A" on text "XY" with the caret at 1 gives "XaY" and
        /// the caret at 2. Content must be non-null. The caret advances by exactly one, which
        /// matches single-character labels.
        /// </summary>
        private void Bt_Click(object sender, RoutedEventArgs e)
        {
            var bt = sender as Button;
            string longstr = this._tb.Text;
            int length = this._tb.SelectionStart;
            // The first two branches go through SelectedText and replace any selection; the last
            // two rebuild Text at the saved caret index and then restore the caret.
            if (this._tb.SelectedText != null && this._shiftState == true)
            {
                this._tb.SelectedText = bt.Content.ToString().ToLower();
                this._tb.SelectionStart++;
                this._tb.SelectionLength = 0;
            }
            else if (this._tb.SelectedText != null && this._shiftState == false)
            {
                this._tb.SelectedText = bt.Content.ToString();
                this._tb.SelectionStart++;
                this._tb.SelectionLength = 0;
            }
            else if (this._tb.SelectedText == null && this._shiftState == true)
            {
                longstr = longstr.Insert(length, bt.Content.ToString().ToLower());
                this._tb.Text = longstr;
                this._tb.SelectionStart = length + 1;
            }
            else
            {
                longstr = longstr.Insert(length, bt.Content.ToString());
                this._tb.Text = longstr;
                this._tb.SelectionStart = length + 1;
            }
            // Focus returns to the TextBox so the physical keyboard keeps working after a click.
            this._tb.Focus();
        }

        /// <summary>
        /// 键盘上字符的大小写
        /// </summary>
        private void LowUp()
        {
            // Walks the same StackPanels as OnApplyTemplate and recases only the on-screen labels;
            // text already typed is not changed.
            foreach (var a in this._grid.Children)
            {
                if (a is StackPanel)
                {
                    this._stack = (StackPanel)a;
                    foreach (var b in this._stack.Children)
                    {
                        if (!(b is Button)) { continue; }
                        var bt = b as Button;

                        // The Tag 0 button shows a Path, filled white while _shiftState is true
                        // and black otherwise, to mark which case mode is active.
                        if (bt.Tag != null && int.Parse(bt.Tag.ToString()) == 0)//ab按键的显示切换
                        {
                            // The button's existing Path is restyled, and this throws if that
                            // Content is not a Path.
                            Path p = (Path)bt.Content;
                            var brush = new SolidColorBrush();
                            if (this._shiftState)
                            {
                                brush.Color = Colors.White;

                            }
                            else
                            {
                                brush.Color = Colors.Black;
                            }
                            p.Fill = brush;
                            bt.Content = p;
                        }
                        // This is return, not continue: the first button with null Content ends
                        // the whole walk, and buttons after it keep their current labels.
                        if (bt.Content == null) return;

                        // Each letter test upper-cases the label first, so it matches whichever
                        // case is shown. It then writes the lower-case form when _shiftState is
                        // true and the upper-case form otherwise. Labels that are not a single
                        // letter A to Z, such as digits or the Tag 0 button's Path, match none of
                        // the tests.
                        if (bt.Content.ToString().ToUpper() == "Q")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "q";
                            }
                            else
                            {
                                bt.Content = "Q";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "W")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "w";
                            }
                            else
                            {
                                bt.Content = "W";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "E")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "e";
                            }
                            else
                            {
                                bt.Content = "E";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "R")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "r";
                            }
                            else
                            {
                                bt.Content = "R";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "T")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "t";
                            }
                            else
                            {
                                bt.Content = "T";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "Y")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "y";
                            }
                            else
                            {
                                bt.Content = "Y";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "U")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "u";
                            }
                            else
                            {
                                bt.Content = "U";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "I")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "i";
                            }
                            else
                            {
                                bt.Content = "I";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "O")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "o";
                            }
                            else
                            {
                                bt.Content = "O";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "P")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "p";
                            }
                            else
                            {
                                bt.Content = "P";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "A")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "a";
                            }
                            else
                            {
                                bt.Content = "A";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "S")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "s";
                            }
                            else
                            {
                                bt.Content = "S";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "D")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "d";
                            }
                            else
                            {
                                bt.Content = "D";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "F")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "f";
                            }
                            else
                            {
                                bt.Content = "F";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "G")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "g";
                            }
                            else
                            {
                                bt.Content = "G";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "H")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "h";
                            }
                            else
                            {
                                bt.Content = "H";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "J")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "j";
                            }
                            else
                            {
                                bt.Content = "J";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "K")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "k";
                            }
                            else
                            {
                                bt.Content = "K";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "L")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "l";
                            }
                            else
                            {
                                bt.Content = "L";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "Z")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "z";
                            }
                            else
                            {
                                bt.Content = "Z";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "X")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "x";
                            }
                            else
                            {
                                bt.Content = "X";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "C")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "c";
                            }
                            else
                            {
                                bt.Content = "C";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "V")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "v";
                            }
                            else
                            {
                                bt.Content = "V";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "B")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "b";
                            }
                            else
                            {
                                bt.Content = "B";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "N")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "n";
                            }
                            else
                            {
                                bt.Content = "N";
                            }
                        }
                        if (bt.Content.ToString().ToUpper() == "M")
                        {
                            if (this._shiftState)
                            {
                                bt.Content = "m";
                            }
                            else
                            {
                                bt.Content = "M";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 清空文本框内容
        /// </summary>
        public void Clear()
        {
            this._tb.Text = "";//防止第一次点键盘就有字符
            // Focus goes to the TextBox so that physical keys are handled by this control straight
            // after clearing.
            this._tb.Focus();
        }
    }
}
