/*
 * Implements an on-screen keypad with a letter panel and a numeric panel, each a text box with
 * buttons from the control template. OnApplyTemplate finds the named parts and wires the buttons
 * by their integer Tag to function key handlers, or to handlers that type the button's Content.
 * Physical key presses are caught in preview handlers that block normal text input and insert
 * characters through input_tb. Switch buttons copy text between the boxes and swap which panel
 * shows; confirm raises the bubbling SwitchConfirm event with the text. The handlers use fields
 * OnApplyTemplate fills, so it must run first.
 */
using DordeRen.Data;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DordeRen.Controls
{
    /// <summary>
    /// The two text boxes keep separate text until a switch copies one into the other; _shiftState
    /// is shared by the letter panel's buttons, its physical key handler and LowUp.
    /// </summary>
    public class SwitchKeypad : Control{      
        /// <summary>
        /// switchButton_Click treats this grid's first child as the letter panel and its second as
        /// the numeric panel, so the template needs at least two children in that order.
        /// </summary>
        public Grid _generalGrid;
        private Grid _sGrid;
        private Grid _gGrid;
        public TextBox _sTb;
        public TextBox _gTb;
        private Button _ab;
        private Button _sCb;
        private Button _gCb;
        private Button _sDb;
        private Button _gDb;
        private Button _sSb;
        private Button _gSb;
        public Button _switchNumButton;
        public Button _switchEngButton;
        private Button _gConfirmButton;
        private Button _sConfirmButton;
        /// <summary>
        /// Scratch reference reused by both OnApplyTemplate and LowUp while walking the letter
        /// panel's rows; after a walk it holds the last StackPanel visited.
        /// </summary>
        private StackPanel _stack;
        /// <summary>
        /// False, the starting value, makes typed letters upper case; true makes them lower case.
        /// </summary>
        private bool _shiftState;
        /// <summary>
        /// Holds the numeric box's text as of its last confirm; typing alone does not update it.
        /// </summary>
        public string GTextContent
        {
            get; set;
        }
        /// <summary>
        /// Holds the letter box's text as of its last confirm; typing alone does not update it.
        /// </summary>
        public string STextContent
        {
            get; set;
        }
        /// <summary>
        /// GetTemplateChild returns null for a missing name, and S_Grid, S_TextB, G_Grid and
        /// G_TextB are all used later in this method, so a template without them fails here;
        /// CT_Grid is first used when a switch button is clicked.
        /// </summary>
        public override void OnApplyTemplate(){
            _generalGrid = (Grid)GetTemplateChild("CT_Grid");
            _sGrid = (Grid)GetTemplateChild("S_Grid");
            _sTb = (TextBox)GetTemplateChild("S_TextB");
            _gGrid = (Grid)GetTemplateChild("G_Grid");
            _gTb = (TextBox)GetTemplateChild("G_TextB");

            // Removing before adding keeps a single subscription per handler when the template is
            // applied again to the same parts.
            _sTb.PreviewTextInput -= _sTb_PreviewTextInput;
            _sTb.PreviewTextInput += _sTb_PreviewTextInput;
            _sTb.PreviewKeyDown -= _sTb_PreviewKeyDown;
            _sTb.PreviewKeyDown += _sTb_PreviewKeyDown;

            // The numeric box shares the letter box's text-input blocker, so in both boxes only
            // the key handlers and the buttons put text in.
            _gTb.PreviewTextInput -= _sTb_PreviewTextInput;
            _gTb.PreviewTextInput += _sTb_PreviewTextInput;
            _gTb.PreviewKeyDown -= _gTb_PreviewKeyDown;
            _gTb.PreviewKeyDown += _gTb_PreviewKeyDown;

            // Only buttons inside StackPanels that are direct children of S_Grid are wired. Each
            // Tag is parsed as an integer, so a non-numeric Tag throws FormatException, while a
            // button with no Tag falls through to Eng_Click.
            foreach(var item in _sGrid.Children){
                if(item is StackPanel){
                    _stack = (StackPanel)item;
                    foreach(var item2 in _stack.Children) {
                        if (item2 is Button){
                            Button b = item2 as Button;
                            if (b.Tag != null && int.Parse(b.Tag.ToString()) == 0){
                                // Tag 0 is the shift key; its Content must be a Path because LowUp
                                // casts it to one. Tags 1 to 5 below are delete, clear, space,
                                // panel switch and confirm.
                                _ab = b;
                                _ab.Click -= sAb_Click;
                                _ab.Click += sAb_Click;
                            }
                            else if (b.Tag != null && int.Parse(b.Tag.ToString()) == 1){
                                _sDb = b;
                                _sDb.Click -= sDb_Click;
                                _sDb.Click += sDb_Click;
                            }
                            else if (b.Tag != null && int.Parse(b.Tag.ToString()) == 2){
                                _sCb = b;
                                _sCb.Click -= sCb_Click;
                                _sCb.Click += sCb_Click;
                            }
                            else if (b.Tag != null && int.Parse(b.Tag.ToString()) == 3){
                                _sSb = b;
                                _sSb.Click -= sSb_Click;
                                _sSb.Click += sSb_Click;
                            }
                            else if (b.Tag != null && int.Parse(b.Tag.ToString()) == 4){
                                _switchNumButton = b;
                                _switchNumButton.Click -= switchButton_Click;
                                _switchNumButton.Click += switchButton_Click;
                            }
                            else if (b.Tag != null && int.Parse(b.Tag.ToString()) == 5){
                                _sConfirmButton = b;
                                _sConfirmButton.Click -= sConfirmButton_Click;
                                _sConfirmButton.Click += sConfirmButton_Click;
                            }
                            else{
                                // Every other button, whether untagged or tagged with another
                                // number, types its Content through Eng_Click.
                                b.Click -= Eng_Click;
                                b.Click += Eng_Click;
                            }
                        }
                    }
                }
            }
            // Puts the caret after any text already in the box when the template is applied.
            if(_sTb != null){
                _sTb.Select(_sTb.Text.Length, 0);
            }

            // Numeric-panel buttons are scanned as direct children of G_Grid, not inside
            // StackPanels. Tags 6 to 10 are delete, clear, switch, sign toggle and confirm; any
            // other button types its Content through Num_Click.
            foreach (var item in _gGrid.Children) {
                if (item is Button) {
                    Button b = item as Button;
                    if (b.Tag != null && int.Parse(b.Tag.ToString()) == 6) {
                        _gDb = b;
                        _gDb.Click -= gDb_Click;
                        _gDb.Click += gDb_Click;
                    }
                    else if (b.Tag != null && int.Parse(b.Tag.ToString()) == 7) {
                        _gCb = b;
                        _gCb.Click -= gCb_Click;
                        _gCb.Click += gCb_Click;
                    }
                    else if (b.Tag != null && int.Parse(b.Tag.ToString()) == 8) {
                        // Both switch buttons share one handler, which picks the direction from
                        // whichever panel is currently visible.
                        _switchEngButton = b;
                        _switchEngButton.Click -= switchButton_Click;
                        _switchEngButton.Click += switchButton_Click;
                    }
                    else if (b.Tag != null && int.Parse(b.Tag.ToString()) == 9) {
                        _gSb = b;
                        _gSb.Click -= nb_Click;
                        _gSb.Click += nb_Click;
                    }
                    else if (b.Tag != null && int.Parse(b.Tag.ToString()) == 10) {
                        _gConfirmButton = b;
                        _gConfirmButton.Click -= gConfirmButton_Click;
                        _gConfirmButton.Click += gConfirmButton_Click;
                    }
                    else{
                        b.Click -= Num_Click;
                        b.Click += Num_Click;
                    }
                }
            }
            if (_gTb != null){
                _gTb.Select(_gTb.Text.Length, 0);
            }
        }
        /// <summary>
        /// Marks all text composition handled, so neither box receives characters by the usual
        /// route. Keys that the PreviewKeyDown handlers don't list, such as numpad digits or most
        /// symbols, therefore type nothing.
        /// </summary>
        private void _sTb_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            e.Handled = true;
        }
        private void _sTb_PreviewKeyDown(object sender, KeyEventArgs e) {
            // Space is the only key marked handled. Keys the switch below doesn't list, such as
            // Backspace and the arrows, return unhandled and still reach the TextBox.
            if (e.Key == Key.Space){
                e.Handled = true;
            }
            // Whether the caret is at the end is captured before insertion, because afterwards the
            // text is longer and the test would no longer hold.
            bool isEnd = false;
            if (_sTb.SelectionStart == _sTb.Text.Length)
                isEnd = true;
            int tempSelectstart = _sTb.SelectionStart;

            switch (e.Key) {
                // Enter confirms the letter text and moves focus to the confirm button, returning
                // before the caret code below.
                case Key.Return:
                    sConfirmButton_Click(sender, e);
                    _sConfirmButton.Focus();
                    return;  
                // With _shiftState false every letter goes in upper case, and with it true in
                // lower case; pressing Q with shift off inserts Q.
                case Key.Q:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "q");
                    else
                        input_tb(_sTb, tempSelectstart, "Q");
                    break;
                case Key.W:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "w");
                    else
                        input_tb(_sTb, tempSelectstart, "W");
                    break;
                case Key.E:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "e");
                    else
                        input_tb(_sTb, tempSelectstart, "E");
                    break;
                case Key.R:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "r");
                    else
                        input_tb(_sTb, tempSelectstart, "R");
                    break;
                case Key.T:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "t");
                    else
                        input_tb(_sTb, tempSelectstart, "T");
                    break;
                case Key.Y:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "y");
                    else
                        input_tb(_sTb, tempSelectstart, "Y");
                    break;
                case Key.U:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "u");
                    else
                        input_tb(_sTb, tempSelectstart, "U");
                    break;
                case Key.I:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "i");
                    else
                        input_tb(_sTb, tempSelectstart, "I");
                    break;
                case Key.O:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "o");
                    else
                        input_tb(_sTb, tempSelectstart, "O");
                    break;
                case Key.P:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "p");
                    else
                        input_tb(_sTb, tempSelectstart, "P");
                    break;
                case Key.A:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "a");
                    else
                        input_tb(_sTb, tempSelectstart, "A");
                    break;
                case Key.S:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "s");
                    else
                        input_tb(_sTb, tempSelectstart, "S");
                    break;
                case Key.D:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "d");
                    else
                        input_tb(_sTb, tempSelectstart, "D");
                    break;
                case Key.F:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "f");
                    else
                        input_tb(_sTb, tempSelectstart, "F");
                    break;
                case Key.G:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "g");
                    else
                        input_tb(_sTb, tempSelectstart, "G");
                    break;
                case Key.H:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "h");
                    else
                        input_tb(_sTb, tempSelectstart, "H");
                    break;
                case Key.J:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "j");
                    else
                        input_tb(_sTb, tempSelectstart, "J");
                    break;
                case Key.K:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "k");
                    else
                        input_tb(_sTb, tempSelectstart, "K");
                    break;
                case Key.L:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "l");
                    else
                        input_tb(_sTb, tempSelectstart, "L");
                    break;
                case Key.Z:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "z");
                    else
                        input_tb(_sTb, tempSelectstart, "Z");
                    break;
                case Key.X:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "x");
                    else
                        input_tb(_sTb, tempSelectstart, "X");
                    break;
                case Key.C:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "c");
                    else
                        input_tb(_sTb, tempSelectstart, "C");
                    break;
                case Key.V:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "v");
                    else
                        input_tb(_sTb, tempSelectstart, "V");
                    break;
                case Key.B:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "b");
                    else
                        input_tb(_sTb, tempSelectstart, "B");
                    break;
                case Key.N:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "n");
                    else
                        input_tb(_sTb, tempSelectstart, "N");
                    break;
                case Key.M:
                    if (_shiftState)
                        input_tb(_sTb, tempSelectstart, "m");
                    else
                        input_tb(_sTb, tempSelectstart, "M");
                    break;
                // Comma and period are inserted the same whatever the shift state.
                case Key.OemComma:
                    input_tb(_sTb, tempSelectstart, ",");
                    break;
                case Key.OemPeriod:
                    input_tb(_sTb, tempSelectstart, ".");
                    break;
                case Key.Space:
                    input_tb(_sTb, tempSelectstart, " ");
                    break;
                // Left Shift toggles the same state as the on-screen shift button. It does not
                // call LowUp, so the button labels keep their old case. It inserts nothing, so it
                // returns before the caret moves, and a held key's repeats are ignored.
                case Key.LeftShift when !e.IsRepeat:
                    _shiftState = !_shiftState;
                    _sTb.Focus();
                    return;
                // Any other key leaves the text and caret as they are.
                default:
                   return;           
            }       

            // Example: text AB with the caret at 1 and W pressed, shift off, gives AWB with the
            // caret at 2. With the caret at 2, the end, it gives ABW and the caret goes to the new
            // length, 3.
            if (isEnd){
                _sTb.SelectionStart = _sTb.Text.Length;
            }
            else{
                _sTb.SelectionStart = tempSelectstart += 1;//不止在文字前面输入，还需要将光标向后锚定1位
                _sTb.SelectionLength = 0;
            }
        }
        /// <summary>
        /// Follows the same flow as the letter handler for the numeric box. Only top-row digits,
        /// minus and period insert text, Enter confirms, and Space is swallowed because it is
        /// handled above and has no case below.
        /// </summary>
        private void _gTb_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Space) {
                e.Handled = true;
            }
            bool isEnd = false;
            if (_gTb.SelectionStart == _gTb.Text.Length)
                isEnd = true;
            int tempSelectstart = _gTb.SelectionStart;

            switch (e.Key) {
                case Key.Return:
                    gConfirmButton_Click(sender, e);
                    _gConfirmButton.Focus();
                    return;
                case Key.D0:
                    input_tb(_gTb, tempSelectstart, "0");
                    break;
                case Key.D1:
                    input_tb(_gTb, tempSelectstart, "1");               
                    break;
                case Key.D2:
                    input_tb(_gTb, tempSelectstart, "2");
                    break;
                case Key.D3:
                    input_tb(_gTb, tempSelectstart, "3");
                    break;
                case Key.D4:
                    input_tb(_gTb, tempSelectstart, "4");
                    break;
                case Key.D5:
                    input_tb(_gTb, tempSelectstart, "5");
                    break;
                case Key.D6:
                    input_tb(_gTb, tempSelectstart, "6");
                    break;
                case Key.D7:
                    input_tb(_gTb, tempSelectstart, "7");
                    break;
                case Key.D8:
                    input_tb(_gTb, tempSelectstart, "8");
                    break;
                case Key.D9:
                    input_tb(_gTb, tempSelectstart, "9");
                    break;
                // Minus is inserted at the caret like any other character, so it can land
                // mid-number; nb_Click instead toggles a single leading minus. Neither path checks
                // the number's format.
                case Key.OemMinus:
                    input_tb(_gTb, tempSelectstart, "-");
                    break;
                case Key.OemPeriod:
                    input_tb(_gTb, tempSelectstart, ".");
                    break;
                default:
                    return;
            }

            if (isEnd) {
                _gTb.SelectionStart = _gTb.Text.Length;
            }
            else {
                _gTb.SelectionStart = tempSelectstart += 1;//不止在文字前面输入，还需要将光标向后锚定1位
                _gTb.SelectionLength = 0;
            }
        }
        public bool IsFirstManualInput = false;
        /// <summary>
        /// Inserts str at the caret. When SelectedText is non-null the string replaces the current
        /// selection; otherwise it is spliced into Text at CurrentSelectionStart. It does not move
        /// the caret, so callers set SelectionStart afterwards.
        /// </summary>
        public void input_tb(TextBox _tb, int CurrentSelectionStart, string str) {
            if(_tb.SelectedText != null){        
                _tb.SelectedText = str;
            }else{
                _tb.Text=_tb.Text.Insert(CurrentSelectionStart, str);
            }
        }
        /// <summary>
        /// When the letter panel shows, its text is copied into the numeric box and the numeric
        /// panel is shown; otherwise the copy and swap go the other way. The copy is unfiltered, so
        /// letters carry into the numeric box. Hidden, unlike Collapsed, keeps the hidden panel's
        /// layout space.
        /// </summary>
        private void switchButton_Click(object sender , RoutedEventArgs e) {
            if (_generalGrid.Children[0].Visibility == Visibility.Visible){
                _gTb.Text = _sTb.Text;
                _generalGrid.Children[0].Visibility = Visibility.Hidden;
                _generalGrid.Children[1].Visibility = Visibility.Visible;
                _gTb.Focus();//切换面板时将焦点停留
            }
            else{
                _sTb.Text = _gTb.Text;
                _generalGrid.Children[0].Visibility = Visibility.Visible;
                _generalGrid.Children[1].Visibility = Visibility.Hidden;
                _sTb.Focus();//切换面板时将焦点停留
            }
            _sTb.SelectionStart = _sTb.Text.Length;//切换面板时将光标移动到文字的尾部
            _gTb.SelectionStart = _gTb.Text.Length;
        }
        /// <summary>
        /// Stores the letter text, then raises SwitchConfirm with it in Info, handing e to the new
        /// event args. Enter calls this with its KeyEventArgs.
        /// </summary>
        private void sConfirmButton_Click(object sender, RoutedEventArgs e) {
            STextContent = _sTb.Text;
            if(_sTb != null) {
                this.RaiseEvent(new FunctionEventArgs<string>(ConfirmEvent, e) { Info=STextContent}); ;
            }
        }
        /// <summary>
        /// Raises the same ConfirmEvent as the letter panel, so a listener receives only the text
        /// and not which panel sent it.
        /// </summary>
        private void gConfirmButton_Click(object sender, RoutedEventArgs e) {
            GTextContent = _gTb.Text;
            if (_gTb != null) {
                this.RaiseEvent(new FunctionEventArgs<string>(ConfirmEvent, e) { Info = GTextContent}); ;
            }
        }

        /// <summary>
        /// Empties the letter box without giving it focus, unlike the other edit buttons.
        /// </summary>
        private void sCb_Click(object sender, RoutedEventArgs e) {
            _sTb.Text = "";
        }
        private void gCb_Click(object sender, RoutedEventArgs e) {
            _gTb.Text = "";
        }
        /// <summary>
        /// The state is flipped before LowUp runs, because LowUp reads it to choose the icon colour
        /// and the label case.
        /// </summary>
        private void sAb_Click(object sender, RoutedEventArgs e) {
            _shiftState = !_shiftState;
            _sTb.Focus();//切换大小写时焦点停留要放在前面几个按钮

            LowUp();
        }
        /// <summary>
        /// Backspace for the letter box. Without a selection it removes the character before the
        /// caret: ABC with the caret at 2 becomes AC with the caret at 1. At caret 0 nothing is
        /// removed, and a non-empty selection is cut out as a whole.
        /// </summary>
        private void sDb_Click(object sender, RoutedEventArgs e) {
            string tempStr = _sTb.Text;
            int tempSelectstart = _sTb.SelectionStart;
            if (_sTb.SelectedText != ""){
                _sTb.Text = tempStr.Substring(0, _sTb.SelectionStart) + tempStr.Substring(_sTb.SelectionStart + _sTb.SelectionLength);
                _sTb.SelectionStart = tempSelectstart - _sTb.SelectedText.Length;
            }
            else{
                if (tempSelectstart > 0){
                    _sTb.Text = tempStr.Substring(0, tempSelectstart - 1) + tempStr.Substring(tempSelectstart);
                    _sTb.SelectionStart = tempSelectstart - 1;
                }
                else{
                    _sTb.SelectionStart = 0;
                }
            }

            _sTb.Focus();//切换按钮时焦点停留要放在前面几个按钮
        }
        /// <summary>
        /// Backspace for the numeric box, with the same rules as sDb_Click: 123 with the caret at 3
        /// becomes 12 with the caret at 2.
        /// </summary>
        private void gDb_Click(object sender, RoutedEventArgs e) {
            string tempStr = _gTb.Text;
            int tempSelectstart = _gTb.SelectionStart;
            if (_gTb.SelectedText != "") {
                _gTb.Text = tempStr.Substring(0, _gTb.SelectionStart) + tempStr.Substring(_gTb.SelectionStart + _gTb.SelectionLength);
                _gTb.SelectionStart = tempSelectstart - _gTb.SelectedText.Length;
            }
            else {
                if (tempSelectstart > 0) {
                    _gTb.Text = tempStr.Substring(0, tempSelectstart - 1) + tempStr.Substring(tempSelectstart);
                    _gTb.SelectionStart = tempSelectstart - 1;
                }
                else {
                    _gTb.SelectionStart = 0;
                }
            }

            _gTb.Focus();//切换按钮时焦点停留要放在前面几个按钮
        }
        /// <summary>
        /// Inserts a space at the caret and then moves the caret one place right, past the space;
        /// AB with the caret at 1 becomes A B with the caret at 2.
        /// </summary>
        private void sSb_Click(object sender , RoutedEventArgs e) {
            input_tb(_sTb, _sTb.SelectionStart, " ");
            _sTb.SelectionStart++;
            _sTb.SelectionLength = 0;
            _sTb.Focus();//切换空格时焦点停留
        }
        /// <summary>
        /// Toggles one leading minus sign: 12 becomes -12 and -12 becomes 12. The caret is sent to
        /// the end either way.
        /// </summary>
        private void nb_Click(object sender, RoutedEventArgs e) {
            string tempStr = _gTb.Text;
            if (tempStr.StartsWith("-"))
                _gTb.Text = tempStr.Substring(1);
            else
                _gTb.Text = "-" + tempStr;

            _gTb.SelectionStart = _gTb.Text.Length;
            _gTb.Focus();
        }
        /// <summary>
        /// Types the clicked button's label, lower-cased when _shiftState is true and as labelled
        /// otherwise. It replaces the selection when SelectedText is non-null, or else is inserted
        /// at the saved caret. The caret then moves one place right, which assumes a one-character
        /// label.
        /// </summary>
        private void Eng_Click(object sender, RoutedEventArgs e) {
            Button b = sender as Button;
            string tempStr = _sTb.Text;
            int tempSelectstart = _sTb.SelectionStart;

            if(_sTb.SelectedText != null && _shiftState) {              
                _sTb.SelectedText = b.Content.ToString().ToLower();
                _sTb.SelectionStart++;
                _sTb.SelectionLength = 0;
            }
            else if(_sTb.SelectedText != null && !_shiftState) {
                _sTb.SelectedText = b.Content.ToString();
                _sTb.SelectionStart ++;
                _sTb.SelectionLength = 0;
            }
            else if(_sTb.SelectedText == null && _shiftState) {
                tempStr = tempStr.Insert(tempSelectstart, b.Content.ToString().ToLower());
                _sTb.Text = tempStr;
                _sTb.SelectionStart = tempSelectstart + 1;
            }          
            else{
                tempStr = tempStr.Insert(tempSelectstart, b.Content.ToString());
                _sTb.Text = tempStr;
                _sTb.SelectionStart = tempSelectstart + 1;
            }
            
            _sTb.Focus();
        }
        /// <summary>
        /// Numeric version of Eng_Click with no case handling: the label replaces the selection or
        /// is inserted at the caret, and the caret advances one place.
        /// </summary>
        private void Num_Click(object sender, RoutedEventArgs e) {
            Button b = sender as Button;
            string tempStr = _gTb.Text;
            int tempSelectstart = _gTb.SelectionStart;
            
            if (_gTb.SelectedText != null ){
                _gTb.SelectedText = b.Content.ToString();
                _gTb.SelectionStart++;
                _gTb.SelectionLength = 0;
            }
            else {
                tempStr = tempStr.Insert(tempSelectstart, b.Content.ToString());
                _gTb.Text = tempStr;
                _gTb.SelectionStart = tempSelectstart + 1;
            }

            _gTb.Focus();
        }
        /// <summary>
        /// Registered as SwitchConfirm with bubbling routing, so ancestors of the keypad can handle
        /// it as well as direct subscribers.
        /// </summary>
        public static readonly RoutedEvent ConfirmEvent =
            EventManager.RegisterRoutedEvent("SwitchConfirm", RoutingStrategy.Bubble, typeof(EventHandler<FunctionEventArgs<string>>),
              typeof(SwitchKeypad));
        /// <summary>
        /// Lets code subscribe with += and -=, adding and removing handlers on the routed event
        /// instead of storing a delegate.
        /// </summary>
        public event EventHandler<FunctionEventArgs<string>> SwitchConfirm {
            add { this.AddHandler(ConfirmEvent, value); }
            remove { this.RemoveHandler(ConfirmEvent, value); }
        }
        /// <summary>
        /// Makes the letter panel show _shiftState. It walks the same StackPanels as
        /// OnApplyTemplate, recolours the shift icon, and sets each letter key's label to lower
        /// case when shift is on and upper case when it is off.
        /// </summary>
        private void LowUp() {
            foreach (var item in _sGrid.Children) {
                if (item is StackPanel) {
                    _stack = (StackPanel)item;
                    foreach (var item2 in _stack.Children){
                        if (item2 is Button) {
                            Button b = item2 as Button;
                            if (b.Tag != null && int.Parse(b.Tag.ToString()) == 0) {
                                // The cast requires the shift button's Content to be a Path. The
                                // icon is filled white when shift is on and black when it is off.
                                Path p = (Path)b.Content;
                                SolidColorBrush s = new SolidColorBrush();
                                if (_shiftState)
                                    s.Color = Colors.White;
                                else
                                    s.Color = Colors.Black;
                                p.Fill = s;
                                b.Content = p;
                            }
                            // A button with no Content ends the whole pass, not just this button,
                            // so keys after it keep their labels.
                            if (b.Content == null)
                                return;
                            // Comparing the upper-cased label matches the key whatever its current
                            // case, so each test catches its letter both ways; non-letter labels
                            // and the Path icon match none of the tests.
                            if (b.Content.ToString().ToUpper() == "Q") {
                                if (_shiftState)
                                    b.Content = "q";
                                else
                                    b.Content = "Q";
                            }
                            if (b.Content.ToString().ToUpper() == "W") {
                                if (_shiftState)
                                    b.Content = "w";
                                else
                                    b.Content = "W";
                            }
                            if (b.Content.ToString().ToUpper() == "E") {
                                if (_shiftState)
                                    b.Content = "e";
                                else
                                    b.Content = "E";
                            }
                            if (b.Content.ToString().ToUpper() == "R") {
                                if (_shiftState)
                                    b.Content = "r";
                                else
                                    b.Content = "R";
                            }
                            if (b.Content.ToString().ToUpper() == "T") {
                                if (_shiftState)
                                    b.Content = "t";
                                else
                                    b.Content = "T";
                            }
                            if (b.Content.ToString().ToUpper() == "Y") {
                                if (_shiftState)
                                    b.Content = "y";
                                else
                                    b.Content = "Y";
                            }
                            if (b.Content.ToString().ToUpper() == "U") {
                                if (_shiftState)
                                    b.Content = "u";
                                else
                                    b.Content = "U";
                            }
                            if (b.Content.ToString().ToUpper() == "I") {
                                if (_shiftState)
                                    b.Content = "i";
                                else
                                    b.Content = "I";
                            }
                            if (b.Content.ToString().ToUpper() == "O") {
                                if (_shiftState)
                                    b.Content = "o";
                                else
                                    b.Content = "O";
                            }
                            if (b.Content.ToString().ToUpper() == "P") {
                                if (_shiftState)
                                    b.Content = "p";
                                else
                                    b.Content = "P";
                            }
                            if (b.Content.ToString().ToUpper() == "A") {
                                if (_shiftState)
                                    b.Content = "a";
                                else
                                    b.Content = "A";
                            }
                            if (b.Content.ToString().ToUpper() == "S") {
                                if (_shiftState)
                                    b.Content = "s";
                                else
                                    b.Content = "S";
                            }
                            if (b.Content.ToString().ToUpper() == "D") {
                                if (_shiftState)
                                    b.Content = "d";
                                else
                                    b.Content = "D";
                            }
                            if (b.Content.ToString().ToUpper() == "F") {
                                if (_shiftState)
                                    b.Content = "f";
                                else
                                    b.Content = "F";
                            }
                            if (b.Content.ToString().ToUpper() == "G") {
                                if (_shiftState)
                                    b.Content = "g";
                                else
                                    b.Content = "G";
                            }
                            if (b.Content.ToString().ToUpper() == "H") {
                                if (_shiftState)
                                    b.Content = "h";
                                else
                                    b.Content = "H";
                            }
                            if (b.Content.ToString().ToUpper() == "J") {
                                if (_shiftState)
                                    b.Content = "j";
                                else
                                    b.Content = "J";
                            }
                            if (b.Content.ToString().ToUpper() == "K") {
                                if (_shiftState)
                                    b.Content = "k";
                                else
                                    b.Content = "K";
                            }
                            if (b.Content.ToString().ToUpper() == "L") {
                                if (_shiftState)
                                    b.Content = "l";
                                else
                                    b.Content = "L";
                            }
                            if (b.Content.ToString().ToUpper() == "Z") {
                                if (_shiftState)
                                    b.Content = "z";
                                else
                                    b.Content = "Z";
                            }
                            if (b.Content.ToString().ToUpper() == "X") {
                                if (_shiftState)
                                    b.Content = "x";
                                else
                                    b.Content = "X";
                            }
                            if (b.Content.ToString().ToUpper() == "C") {
                                if (_shiftState)
                                    b.Content = "c";
                                else
                                    b.Content = "C";
                            }
                            if (b.Content.ToString().ToUpper() == "V") {
                                if (_shiftState)
                                    b.Content = "v";
                                else
                                    b.Content = "V";
                            }
                            if (b.Content.ToString().ToUpper() == "B") {
                                if (_shiftState)
                                    b.Content = "b";
                                else
                                    b.Content = "B";
                            }
                            if (b.Content.ToString().ToUpper() == "N") {
                                if (_shiftState)
                                    b.Content = "n";
                                else
                                    b.Content = "N";
                            }
                            if (b.Content.ToString().ToUpper() == "M") {
                                if (_shiftState)
                                    b.Content = "m";
                                else
                                    b.Content = "M";
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Public helper that empties any given box and gives it focus.
        /// </summary>
        public void Clear(TextBox tb) {
            tb.Text = "";
            tb.Focus();
        }
        /// <summary>
        /// Does no setup; every template field stays null until OnApplyTemplate runs.
        /// </summary>
        public SwitchKeypad() {
        }
    }
}
