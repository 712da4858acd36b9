/*
 * Turns clicks on a templated grid of buttons into real system keystrokes, so each key lands in
 * whatever holds keyboard focus. OnApplyTemplate finds the grid and the case toggle, sets the
 * toggle from CapsLock, recases the labels and hooks every button under the grid. The grid's
 * Loaded event repeats the CapsLock sync. A plain button's Tag is looked up in the keycode table
 * and sent as a press followed by a release. The Shift toggle sends a CapsLock stroke and recases
 * the labels to match.
 */
namespace DordeRen.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;



    public class BigStringKeypad : Control            //bigkeypad 
    {
        private Grid _grid;
        private ToggleButton _toggleButton;

        /// <summary>
        /// Flag for keybd_event's dwFlags that marks a key release; passing 0 sends a press, so
        /// each key is sent as a 0 call followed by a KEYEVENTF_KEYUP call.
        /// </summary>
        private const int KEYEVENTF_KEYUP = 2;

        /// <summary>
        /// The keystroke goes into the system input stream, not into this control, so it reaches
        /// whatever element holds keyboard focus at that moment.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Unicode)]
        public static extern void keybd_event(byte bVK, byte bScan, int dwFlags, int dwExtraInfo);//调用该API函数可以实现模拟键盘输入

        [DllImport("user32.dll")]
        public static extern int GetKeyboardState(byte[] pbKeyState);

        public string TextContent { get; set; }

        /// <summary>
        /// Read fresh on every access; OnApplyTemplate uses it for the first sync, while the Loaded
        /// handler reads Console.CapsLock for the same state.
        /// </summary>
        public static bool IsCapsLockOn
        {
            get
            {
                byte[] key_state = new byte[256];
                GetKeyboardState(key_state);//检测琴书组合按键状态，控制大小写
                // Index 0x14 is the CapsLock entry in the keycode table below. Its low bit is the
                // toggle state; the high bit only tells whether the key is held down.
                return (((key_state[0x14] & 1) == 1) ? true : false);  //判断大小写
            }
        }

        public override void OnApplyTemplate()
        {
            // Both template parts are required: if either name is missing, the as cast gives null
            // and the lines below throw NullReferenceException.
            this._grid = this.GetTemplateChild("G_Grid") as Grid;//字符大键盘grid
            this._toggleButton = this.GetTemplateChild("Shift") as ToggleButton;//大小写切换按键
            this._toggleButton.IsChecked = IsCapsLockOn;

            // Removing before adding keeps exactly one subscription even when the template is
            // applied more than once.
            this._grid.Loaded -= this.StringKeypadLoad;
            this._grid.Loaded += this.StringKeypadLoad;

            ShiftSwitch(this._toggleButton, this._grid);
            GetGridChild(this._grid);
        }

        /// <summary>
        /// Runs each time the grid loads, so the toggle and the labels pick up CapsLock changes
        /// made since the template was applied; the two branches differ only in the IsChecked
        /// value.
        /// </summary>
        private void StringKeypadLoad(object sender, RoutedEventArgs e)  //让键盘显示快捷键保持按下状态
        {
            if (System.Console.CapsLock)//检测是否已按CapsLock键
            {
                this._toggleButton.IsChecked = true;
                ShiftSwitch(this._toggleButton, this._grid);
            }
            else
            {
                this._toggleButton.IsChecked = false;
                ShiftSwitch(this._toggleButton, this._grid);
            }
        }




        /// <summary>
        /// 获取所有的按钮，为所有的按钮加上处理函数
        /// </summary>
        /// <param name="panel"></param>
        private void GetGridChild(Panel panel)
        {
            if (panel == null) return;
            foreach (var panelChild in panel.Children)
            {
                // ToggleButton does not derive from Button, so a child matches at most one of
                // these tests; a plain Button also falls into the else below, where the Panel cast
                // gives null and nothing more happens.
                if (panelChild is Button)
                {
                    (panelChild as Button).Click -= this.Bt_Click;
                    (panelChild as Button).Click += this.Bt_Click;
                }

                if (panelChild is ToggleButton)
                {
                    (panelChild as ToggleButton).Click -= this.ToggleBt_Click;
                    (panelChild as ToggleButton).Click += this.ToggleBt_Click;
                }

                else
                {
                    var p = panelChild as Panel;
                    if (p != null)
                    {
                        // 寻找子节点
                        GetGridChild(p);
                    }
                }
            }
        }


        /// <summary>
        /// 按下按键事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bt_Click(object sender, RoutedEventArgs e)
        {
            // Sends the key named by the button's Tag, which must be a key of the case-sensitive
            // keycode table; any other non-empty Tag makes the dictionary indexer throw
            // KeyNotFoundException. Buttons with no Tag do nothing.
            var bt = sender as Button;
            if (bt != null)
            {
                if (bt == null || this == null)
                {
                    return;
                }
                string sT = bt.Tag?.ToString();
                if (string.IsNullOrEmpty(sT))
                {
                    return;
                }

                // BackTab is sent as Shift down, Tab down, Tab up, Shift up; Shift has to stay
                // down around the whole Tab stroke for the target to see Shift+Tab.
                if (sT == "BackTab")
                {
                    keybd_event(keycode["Shift"], 0, 0, 0);
                    keybd_event(keycode["Tab"], 0, 0, 0);                     //点击按钮的时候从键盘事件处理   
                    keybd_event(keycode["Tab"], 0, KEYEVENTF_KEYUP, 0);
                    keybd_event(keycode["Shift"], 0, KEYEVENTF_KEYUP, 0);
                }
                else
                {
                    keybd_event(keycode[sT], 0, 0, 0);
                    keybd_event(keycode[sT], 0, KEYEVENTF_KEYUP, 0);

                }
            }

        }

        /// <summary>
        /// By the time Click fires, the ToggleButton has already flipped IsChecked, so ShiftSwitch
        /// recases to the new state; the CapsLock stroke keeps the system state in step only if the
        /// two matched before the click.
        /// </summary>
        private void ToggleBt_Click(object sender, RoutedEventArgs e)   //提供键盘之外Caps lock的功能
        {
            var bt = sender as ToggleButton;
            if (bt != null)
            {
                if (bt == null || this == null)
                {
                    return;
                }
                string sT = bt.Tag?.ToString();
                if (string.IsNullOrEmpty(sT))
                {
                    return;
                }

                if (sT == "Shift")
                {
                    keybd_event(keycode["CapsLock"], 0, 0, 0);
                    keybd_event(keycode["CapsLock"], 0, KEYEVENTF_KEYUP, 0);    //模拟键盘输入，但输入的字符汉作为系统输入
                    ShiftSwitch(bt, this._grid);
                }
                else
                {

                }

            }
        }

        /// <summary>
        /// 大小写切换
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="panel"></param>
        private void ShiftSwitch(ToggleButton btn, Panel panel)   //不管功能如何，只改变字符的大小写显示
        {
            // Recases each Button's whole Content string, so labels longer than one letter change
            // too, and Content that is not a string is replaced by its ToString() text.
            // ToggleButtons are neither Buttons nor Panels and keep their labels. IsChecked.Value
            // throws while the toggle is null (indeterminate).
            foreach (var panelChild in panel.Children)
            {
                var bt = panelChild as Button;

                if (bt != null)
                {
                    if (btn.IsChecked.Value)
                    {
                        if (bt.Content != null)
                        {
                            bt.Content = bt.Content.ToString().ToUpper();
                        }
                    }
                    else
                    {
                        if (bt.Content != null)
                        {
                            bt.Content = bt.Content.ToString().ToLower();
                        }
                    }
                }
                else
                {
                    var p = panelChild as Panel;
                    if (p != null)
                    {
                        // 寻找子节点
                        ShiftSwitch(btn, p);
                    }
                }
            }
        }

        /// <summary>
        /// Maps Tag strings to Windows virtual-key codes; letters exist only as upper-case keys,
        /// because case comes from the CapsLock state rather than from the key that is sent.
        /// </summary>
        private static Dictionary<string, byte> keycode = new Dictionary<string, byte>
{
    {"BackSpace",8}, {"Tab",9},   //通过定义各个按键的byte值来模拟键盘输入
    {"Ctrl", 0x11}, {"Alt", 0x12}, {"Shift", 0x10}, {"CapsLock", 0x14},
    {"Space",32},
    {"LeftArrow",37},{"UpArrow",38},{"RightArrow",39},{"DwArrow",40},
    {"Del",0X2E}, //46
    {"0",48},{"1",49},{"2",50},{"3",51},{"4",52},{"5",53},{"6",54},{"7",55},{"8",56},{"9",57},
    {"A",65},{"B",66},{"C",67},{"D",68},{"E",69},{"F",70},{"G",71},{"H",72},{"I",73},{"J",74},
    {"K",75},{"L",76},{"M",77},{"N",78},{"O",79},{"P",80},{"Q",81},{"R",82},{"S",83},{"T",84},
    {"U",85},{"V",86},{"W",87},{"X",88},{"Y",89},{"Z",90}, //'A' - 'Z' is 65 - 90  (ASCII values)

    {"Enter",13},{";",186},{",",188},{"=",187},{"-",189},{".",190},{"/",191},{"`",192},{"[",219},{@"\",220},{"]",221},{@"'",222},
};
    }
}
