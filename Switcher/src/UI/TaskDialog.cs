using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace Switcher.UI
{
    /// <summary>
    /// Wraps the native task dialog for use through CommonDialog. ShowDialog calls RunDialog, and
    /// RunDialog's bool result decides whether ShowDialog returns OK or Cancel.
    /// </summary>
    public class TaskDialog : System.Windows.Forms.CommonDialog
    {
        #region Constructor

        public TaskDialog()
            : base()
        {
            // The native call needs a config struct with its size and callback already set, so
            // this must run before the first show.
            ResetConfig();
        }

        #endregion

        #region Static Properties

        /// <summary>
        /// Windows predefined warning icon 
        /// </summary>
        static public IntPtr WarningIcon
        {
            get
            {
                return NativeMethods.TaskDialogIcons.WarningIcon;
            }
        }

        /// <summary>
        /// Windows predefined error icon 
        /// </summary>
        static public IntPtr ErrorIcon
        {
            get
            {
                return NativeMethods.TaskDialogIcons.ErrorIcon;
            }
        }

        /// <summary>
        /// Windows predefined information icon 
        /// </summary>
        static public IntPtr InformationIcon
        {
            get
            {
                return NativeMethods.TaskDialogIcons.InformationIcon;
            }
        }


        /// <summary>
        /// Windows predefined shield icon 
        /// </summary>
        static public IntPtr ShieldIcon
        {
            get
            {
                return NativeMethods.TaskDialogIcons.ShieldIcon;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the dialog is initialized and is about to be displayed
        /// </summary>
        public event EventHandler Load;

        /// <summary>
        /// Occurs when a dialog page has finished loading
        /// </summary>
        public event EventHandler Navigate;

        /// <summary>
        /// Occurs when a dialog has been closed
        /// </summary>
        public event EventHandler FormClosed;

        /// <summary>
        /// Occurs when the user clicks the help button or presses the F1 key 
        /// </summary>
        public event EventHandler Help;

        /// <summary>
        /// Occurs when a common or custom button is clicked or a command link
        /// </summary>
        public event EventHandler<TaskDialogButtonEventArgs> ButtonClick;

        /// <summary>
        /// Occurs when a radio button is clicked
        /// </summary>
        public event EventHandler<TaskDialogButtonEventArgs> RadioButtonClick;

        /// <summary>
        /// Occurs when a hyperlink is clicked
        /// </summary>
        public event EventHandler<TaskDialogHyperlinkEventArgs> HyperlinkClick;

        /// <summary>
        /// Occurs when the verification check box state changes
        /// </summary>
        public event EventHandler<EventArgs<bool>> VerificationClick;

        /// <summary>
        /// Occurs when the expando button is clicked
        /// </summary>
        public event EventHandler<EventArgs<bool>> ExpandoButtonClick;

        /// <summary>
        /// Provides notification every X milliseconds
        /// </summary>
        public event EventHandler<TaskDialogTimerEventArgs> TimerTick;

        /// <summary>
        /// These raisers run inside the callback, on the thread that called ShowDialog, while the
        /// modal native call is still blocking.
        /// </summary>
        protected virtual void OnLoad(EventArgs e) { if (Load != null) Load(this, e); }

        protected virtual void OnNavigate(EventArgs e) { if (Navigate != null) Navigate(this, e); }

        protected virtual void OnFormClosed(EventArgs e) { if (FormClosed != null) FormClosed(this, e); }

        protected virtual void OnHelp(EventArgs e) { if (Help != null) Help(this, e); }

        protected virtual void OnButtonClick(TaskDialogButtonEventArgs e) { if (ButtonClick != null) ButtonClick(this, e); }

        protected virtual void OnRadioButtonClick(TaskDialogButtonEventArgs e) { if (RadioButtonClick != null) RadioButtonClick(this, e); }
        
        protected virtual void OnHyperlinkClick(TaskDialogHyperlinkEventArgs e) { if (HyperlinkClick != null) HyperlinkClick(this, e); }
        
        protected virtual void OnVerificationClick(EventArgs<bool> e) { if (VerificationClick != null) VerificationClick(this, e); }
        
        protected virtual void OnExpandoButtonClick(EventArgs<bool> e) { if (ExpandoButtonClick != null) ExpandoButtonClick(this, e); }
        
        protected virtual void OnTimerTick(TaskDialogTimerEventArgs e) { if (TimerTick != null) TimerTick(this, e); }

        #endregion

        #region Public methods

        /// <summary>
        /// Concatenates dialog's texts
        /// </summary>
        /// <returns>Whole dialog text</returns>
        public string GetText()
        {
            // The title, main instruction, content, expanded information and footer are written,
            // each under a bracketed header and followed by a blank line. Null texts add no section.
            StringBuilder txt = new StringBuilder();

            if (Title != null)
            {
                txt.Append("[Window Title]");
                txt.AppendLine();
                txt.Append(Title);
                txt.AppendLine();
                txt.AppendLine();
            }

            if (MainInstruction != null)
            {
                txt.Append("[Main Instruction]");
                txt.AppendLine();
                txt.Append(MainInstruction);
                txt.AppendLine();
                txt.AppendLine();
            }

            if (Content != null)
            {
                txt.Append("[Content]");
                txt.AppendLine();
                txt.Append(Content);
                txt.AppendLine();
                txt.AppendLine();
            }

            if (ExpandedInformation != null)
            {
                txt.Append("[Expanded Information]");
                txt.AppendLine();
                txt.Append(ExpandedInformation);
                txt.AppendLine();
                txt.AppendLine();
            }


            if (Footer != null)
            {
                txt.Append("[Footer]");
                txt.AppendLine();
                txt.Append(Footer);
                txt.AppendLine();
                txt.AppendLine();
            }

            // Trim drops the trailing blank lines. When all four texts are null, the result is an
            // empty string.
            return txt.ToString().Trim();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets which standard buttons should be used.
        /// </summary>
        public TaskDialogCommonButtons CommonButtons
        {
            get
            {
                // Both casts rely on the public and native enums sharing the same numeric values.
                return (TaskDialogCommonButtons)_config.CommonButtons;
            }
            set
            {
                _config.CommonButtons = (NativeMethods.TaskDialogCommonButtons)value;
            }
        }

        /// <summary>
        /// Title of the dialog
        /// </summary>
        public string Title
        {
            get
            {
                return _config.Title;
            }
            set
            {
                _config.Title = value;
            }
        }

        /// <summary>
        /// Icon displayed next to the main instruction
        /// </summary>
        public IntPtr MainIcon
        {
            get
            {
                return _config.IconResource;
            }
            // The value is stored as given. The static icons above can be assigned here.
            set
            {
                _config.IconResource = value;
            }
        }

        /// <summary>
        /// Main instruction text of the dialog
        /// </summary>
        public string MainInstruction
        {
            get
            {
                return _config.MainInstruction;
            }
            set
            {
                _config.MainInstruction = value;
            }
        }
        /// <summary>
        /// Content text of the dialog box.
        /// </summary>
        public string Content
        {
            get
            {
                return _config.Content;
            }
            set
            {
                _config.Content = value;
            }
        }

        /// <summary>
        /// IList of custom buttons to add. To determine which button was pressed, 
        /// specify an ID value that does not duplicate a value for a common button.
        /// </summary>
        public IList<TaskDialogButton> Buttons
        {
            get
            {
                // This is the live list, not a copy. Changes take effect at the next show, and
                // Reset clears it.
                return _buttons;
            }
        }

        /// <summary>
        /// Button that is the default when the dialog box is displayed.
        /// </summary>
        public int DefaultButton
        {
            get
            {
                return _config.DefaultButton;
            }
            set
            {
                _config.DefaultButton = value;
            }
        }

        /// <summary>
        /// Array of TaskDialogButtons. to determine which button was pressed, 
        /// specify an ID value that does not duplicate a value for a common button.
        /// </summary>
        public IList<TaskDialogButton> RadioButtons
        {
            get
            {
                return _radioButtons;
            }
        }

        /// <summary>
        /// Button that should be pre-selected 
        /// when the dialog box is displayed.
        /// </summary>
        public int DefaultRadioButton
        {
            get
            {
                return _config.DefaultRadioButton;
            }
            set
            {
                _config.DefaultRadioButton = value;
            }
        }

        /// <summary>
        /// Text to be displayed next to the verification checkbox.
        /// </summary>
        public string VerificationText
        {
            get
            {
                return _config.VerificationText;
            }
            set
            {
                _config.VerificationText = value;
            }
        }

        /// <summary>
        /// Additional information displayed when the dialog is expanded
        /// </summary>
        public string ExpandedInformation
        {
            get
            {
                return _config.ExpandedInformation;
            }
            set
            {
                _config.ExpandedInformation = value;
            }
        }

        /// <summary>
        /// Text to be displayed next to the button.
        /// </summary>
        /// <remarks>Ignored if ExpandedInformation == null</remarks>
        public string ExpandedControlText
        {
            get
            {
                return _config.ExpandedControlText;
            }
            set
            {
                _config.ExpandedControlText = value;
            }
        }

        /// <summary>
        /// Text to be displayed next to the button.
        /// </summary>
        /// <remarks>Ignored if ExpandedInformation == null</remarks>
        public string CollapsedControlText
        {
            get
            {
                return _config.CollapsedControlText;
            }
            set
            {
                _config.CollapsedControlText = value;
            }
        }

        /// <summary>
        /// Small icon to be displayed with footer text.
        /// </summary>
        public IntPtr FooterIcon
        {
            get
            {
                return _config.FooterIconResource;
            }
            set
            {
                _config.FooterIconResource = value;
            }
        }

        /// <summary>
        /// Footer text of the dialog
        /// </summary>
        public string Footer
        {
            get
            {
                return _config.Footer;
            }
            set
            {
                _config.Footer = value;
            }
        }

        /// <summary>
        /// Width of the Task Dialog's client area in Dialog Units. If 0, Task Dialog will calculate the ideal width.
        /// </summary>
        public int Width
        {
            get
            {
                return (int)_config.Width;
            }
            set
            {
                _config.Width = (uint)value;
            }
        }

        /// <summary>
        /// Code of the pressed button, -1 if no button was returned
        /// </summary>
        public int SelectedButton
        {
            get
            {
                return _selectedButton;
            }
        }

        /// <summary>
        /// Code of the pressed radio button.
        /// </summary>
        public int SelectedRadioButton
        {
            get
            {
                return _selectedRadioButton;
            }
        }

        /// <summary>
        /// State of the verification checkbox when the dialog was closed
        /// </summary>
        public bool VerificationCheckedResult
        {
            get
            {
                return _verificationCheckedResult;
            }
        }
        #endregion

        #region Private method

        /// <summary>
        /// Returns false when the native call reports failure or no button ID comes back. Buttons
        /// and radio buttons are passed to native code only for the length of this call.
        /// </summary>
        private static bool ShowTaskDialog(ref NativeMethods.TaskDialogConfig config, List<TaskDialogButton> taskButtons, List<TaskDialogButton> taskRadioButtons,
           out int selectedButton, out int selectedRadioButton, out bool verificationChecked)
        {
            NativeMethods.TaskDialogButton[] buttons = null;
            GCHandle buttonsHandle = new GCHandle();
            NativeMethods.TaskDialogButton[] radioButtons = null;
            GCHandle radioButtonsHandle = new GCHandle();


            try
            {
                // An empty list must send a zero length and a null pointer, not a pointer to an
                // empty array.
                if (taskButtons.Count == 0)
                {
                    config.ButtonsLength = 0;
                    config.Buttons = IntPtr.Zero;
                }
                else
                {
                    buttons = CreateNativeButtons(taskButtons);

                    // The array is pinned because native code keeps reading it through the raw
                    // address stored in config until the dialog closes.
                    buttonsHandle = GCHandle.Alloc(buttons, GCHandleType.Pinned);

                    config.ButtonsLength = (uint)buttons.Length;
                    config.Buttons = Marshal.UnsafeAddrOfPinnedArrayElement(buttons, 0);
                }

                if (taskRadioButtons.Count == 0)
                {
                    config.RadioButtonsLength = 0;
                    config.RadioButtons = IntPtr.Zero;
                }
                else
                {
                    radioButtons = CreateNativeButtons(taskRadioButtons);

                    radioButtonsHandle = GCHandle.Alloc(radioButtons, GCHandleType.Pinned);

                    config.RadioButtonsLength = (uint)radioButtons.Length;
                    config.RadioButtons = Marshal.UnsafeAddrOfPinnedArrayElement(radioButtons, 0);
                }

                // This blocks until the dialog closes. Callback, and therefore every event, runs
                // during this call.
                uint result = NativeMethods.TaskDialogIndirect(ref config, out selectedButton, out selectedRadioButton, out verificationChecked);

                // A nonzero result is a failure code. A zero button ID is treated the same as a
                // failure.
                if (result != 0 || selectedButton == 0)
                {
                    return false;
                }

                return true;
            }
            finally
            {
                // Unpinning comes first, then the unmanaged button texts are freed. This runs on
                // success, failure or exception.
                if (buttonsHandle.IsAllocated)
                {
                    buttonsHandle.Free();
                }
                if (radioButtonsHandle.IsAllocated)
                {
                    radioButtonsHandle.Free();
                }
                if (buttons != null)
                {
                    FreeNativeButtons(buttons);
                }
                if (radioButtons != null)
                {
                    FreeNativeButtons(radioButtons);
                }

                // config is a reference to the _config field. Clearing these stops the field from
                // keeping addresses of arrays that are no longer pinned and of freed strings.
                config.ButtonsLength = 0;
                config.Buttons = IntPtr.Zero;
                config.RadioButtonsLength = 0;
                config.RadioButtons = IntPtr.Zero;
            }
        }

        private void ResetConfig()
        {
            _config = new NativeMethods.TaskDialogConfig();

            // Size is read from the fresh struct and must be set for the native call to accept it.
            _config.Size = (uint)Marshal.SizeOf(_config);

            // The delegate is kept in the _config field, so it lives as long as this dialog and
            // survives the native call.
            _config.Callback = Callback;
        }

        #region Callback method

        /// <summary>
        /// Each button text is copied into unmanaged UTF-16 memory. The caller must release it with
        /// FreeNativeButtons.
        /// </summary>
        private static NativeMethods.TaskDialogButton[] CreateNativeButtons(IList<TaskDialogButton> buttons)
        {
            NativeMethods.TaskDialogButton[] result = new NativeMethods.TaskDialogButton[buttons.Count];
            try
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    result[i] = new NativeMethods.TaskDialogButton(buttons[i].ID, Marshal.StringToHGlobalUni(buttons[i].Text));
                }
            }
            catch
            {
                // Entries not yet filled still hold a zero Text pointer, so FreeNativeButtons
                // skips them and frees only the strings already copied.
                FreeNativeButtons(result);
                throw;
            }

            return result;
        }

        private static void FreeNativeButtons(NativeMethods.TaskDialogButton[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i].Text != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buttons[i].Text);
                    // The pointer is zeroed after freeing, so calling this twice on the same array
                    // frees nothing twice.
                    buttons[i].Text = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Translates native notifications into events. For a button click, returning 1 keeps the
        /// dialog open (Cancel). For a timer tick, returning 1 restarts the elapsed count (Reset).
        /// </summary>
        private uint Callback(IntPtr hwnd, NativeMethods.TaskDialogNotification notification, IntPtr wparam, IntPtr lparam, IntPtr callbackData)
        {
            switch (notification)
            {
                case NativeMethods.TaskDialogNotification.Created:
                    OnLoad(EventArgs.Empty);
                    return 0;

                case NativeMethods.TaskDialogNotification.Navigated:
                    OnNavigate(EventArgs.Empty);
                    return 0;

                case NativeMethods.TaskDialogNotification.Destroyed:
                    OnFormClosed(EventArgs.Empty);
                    return 0;

                case NativeMethods.TaskDialogNotification.Help:
                    OnHelp(EventArgs.Empty);
                    return 0;

                case NativeMethods.TaskDialogNotification.ButtonClicked:
                    // wparam holds the ID of the clicked common or custom button.
                    TaskDialogButtonEventArgs buttonEvent = new TaskDialogButtonEventArgs(wparam.ToInt32());
                    OnButtonClick(buttonEvent);
                    return ((uint)(buttonEvent.Cancel ? 1 : 0));

                case NativeMethods.TaskDialogNotification.RadioButtonClicked:
                    TaskDialogButtonEventArgs radioButtonEvent = new TaskDialogButtonEventArgs(wparam.ToInt32());
                    OnRadioButtonClick(radioButtonEvent);
                    return ((uint)(radioButtonEvent.Cancel ? 1 : 0));

                case NativeMethods.TaskDialogNotification.HyperlinkClicked:
                    // lparam points to the link's target text as a UTF-16 string.
                    OnHyperlinkClick(new TaskDialogHyperlinkEventArgs(Marshal.PtrToStringUni(lparam)));
                    return 0;

                case NativeMethods.TaskDialogNotification.VerificationClicked:
                    // A nonzero wparam means the box is now checked.
                    OnVerificationClick(new EventArgs<bool>(wparam != IntPtr.Zero));
                    return 0;

                case NativeMethods.TaskDialogNotification.ExpandoButtonClicked:
                    // A nonzero wparam means the dialog is now expanded.
                    OnExpandoButtonClick(new EventArgs<bool>(wparam != IntPtr.Zero));
                    return 0;

                case NativeMethods.TaskDialogNotification.Timer:
                    // wparam holds the milliseconds since the dialog was created or since the last
                    // reset.
                    TaskDialogTimerEventArgs timerEvent = new TaskDialogTimerEventArgs(wparam.ToInt32());
                    OnTimerTick(timerEvent);
                    return ((uint)(timerEvent.Reset ? 1 : 0));

                default:
                    return 0;

            }
        }
        #endregion

        #endregion

        #region Flag Properties

        /// <summary>
        /// Enable hyperlinked text in content region.
        /// </summary>
        public bool EnableHyperlinks
        {
            get { return HasFlag(NativeMethods.TaskDialogFlags.EnableHyperlinks); }
            set { SetFlag(NativeMethods.TaskDialogFlags.EnableHyperlinks, value); }
        }

        /// <summary>
        /// The dialog can be cancelled by alt-F4, Esc or the close button.
        /// </summary>
        public bool AllowDialogCancelation
        {
            get { return HasFlag(NativeMethods.TaskDialogFlags.AllowDialogCancelation); }
            set { SetFlag(NativeMethods.TaskDialogFlags.AllowDialogCancelation, value); }
        }



        /// <summary>
        /// buttons options
        /// </summary>
        public TaskDialogButtonMode ButtonMode
        {
            get
            {
                // The setter never leaves both command link flags on. The no-icon flag is checked
                // first in case the config has both.
                if (HasFlag(NativeMethods.TaskDialogFlags.UseCommandLinksNoIcon))
                    return TaskDialogButtonMode.CommandLinksNoIcon;
                if (HasFlag(NativeMethods.TaskDialogFlags.UseCommandLinks))
                    return TaskDialogButtonMode.CommandLinks;

                return TaskDialogButtonMode.Buttons;
            }
            set
            {
                switch (value)
                {
                    case TaskDialogButtonMode.Buttons:
                        SetFlag(NativeMethods.TaskDialogFlags.UseCommandLinks, false);
                        SetFlag(NativeMethods.TaskDialogFlags.UseCommandLinksNoIcon, false);
                        break;
                    case TaskDialogButtonMode.CommandLinks:
                        SetFlag(NativeMethods.TaskDialogFlags.UseCommandLinks, true);
                        SetFlag(NativeMethods.TaskDialogFlags.UseCommandLinksNoIcon, false);
                        break;
                    case TaskDialogButtonMode.CommandLinksNoIcon:
                        SetFlag(NativeMethods.TaskDialogFlags.UseCommandLinks, false);
                        SetFlag(NativeMethods.TaskDialogFlags.UseCommandLinksNoIcon, true);
                        break;
                    default:
                        throw new ArgumentException("Invalid TaskDialogButtonMode", "value");
                }
            }
        }

        /// <summary>
        /// Expand footer text area instead of content area
        /// </summary>
        public bool ExpandFooterArea
        {
            get { return HasFlag(NativeMethods.TaskDialogFlags.ExpandFooterArea); }
            set { SetFlag(NativeMethods.TaskDialogFlags.ExpandFooterArea, value); }
        }

        /// <summary>
        /// Expanded text area is initially displayed when the expandable button is clicked.
        /// </summary>
        public bool ExpandedByDefault
        {
            get { return HasFlag(NativeMethods.TaskDialogFlags.ExpandedByDefault); }
            set { SetFlag(NativeMethods.TaskDialogFlags.ExpandedByDefault, value); }
        }

        /// <summary>
        /// Verification checkbox displayed at the bottom left of the dialog is checked.
        /// </summary>
        public bool VerificationChecked
        {
            // This sets only the initial state. The state at close is read from
            // VerificationCheckedResult.
            get { return HasFlag(NativeMethods.TaskDialogFlags.VerificationFlagChecked); }
            set { SetFlag(NativeMethods.TaskDialogFlags.VerificationFlagChecked, value); }
        }

        /// <summary>
        /// Type of progress bar to show
        /// </summary>
        public TaskDialogProgressBarType ProgressBar
        {
            get
            {
                // The setter keeps the regular and marquee flags mutually exclusive. If both are
                // set, Regular wins.
                if (HasFlag(NativeMethods.TaskDialogFlags.ShowProgressBar))
                    return TaskDialogProgressBarType.Regular;
                if (HasFlag(NativeMethods.TaskDialogFlags.ShowMarqueeProgressBar))
                    return TaskDialogProgressBarType.Marquee;

                return TaskDialogProgressBarType.None;
            }
            set
            {
                switch (value)
                {
                    case TaskDialogProgressBarType.None:
                        SetFlag(NativeMethods.TaskDialogFlags.ShowProgressBar, false);
                        SetFlag(NativeMethods.TaskDialogFlags.ShowMarqueeProgressBar, false);
                        break;
                    case TaskDialogProgressBarType.Regular:
                        SetFlag(NativeMethods.TaskDialogFlags.ShowProgressBar, true);
                        SetFlag(NativeMethods.TaskDialogFlags.ShowMarqueeProgressBar, false);
                        break;
                    case TaskDialogProgressBarType.Marquee:
                        SetFlag(NativeMethods.TaskDialogFlags.ShowProgressBar, false);
                        SetFlag(NativeMethods.TaskDialogFlags.ShowMarqueeProgressBar, true);
                        break;
                    default:
                        throw new ArgumentException("Invalid TaskDialogProgressBarType", "value");
                }
            }
        }

        /// <summary>
        /// Indicate callback timer
        /// </summary>
        public bool CallbackTimer
        {
            get { return HasFlag(NativeMethods.TaskDialogFlags.CallbackTimer); }
            set { SetFlag(NativeMethods.TaskDialogFlags.CallbackTimer, value); }
        }


        ///<summary>
        /// Center dialog to window if set
        /// that will be displayed on otherwise center to monitor
        /// </summary>
        public bool PositionRelativeToWindow
        {
            get { return HasFlag(NativeMethods.TaskDialogFlags.PositionRelativeToWindow); }
            set { SetFlag(NativeMethods.TaskDialogFlags.PositionRelativeToWindow, value); }
        }

        /// <summary>
        /// Right to left relating
        /// </summary>
        public bool RtlLayout
        {
            get { return HasFlag(NativeMethods.TaskDialogFlags.RtlLayout); }
            set { SetFlag(NativeMethods.TaskDialogFlags.RtlLayout, value); }
        }

        /// <summary>
        /// No default radio button is selected
        /// </summary>
        public bool NoDefaultRadioButton
        {
            get { return HasFlag(NativeMethods.TaskDialogFlags.NoDefaultRadioButton); }
            set { SetFlag(NativeMethods.TaskDialogFlags.NoDefaultRadioButton, value); }
        }

        /// <summary>
        /// Can the Task Dialog be minimized.
        /// </summary>
        public bool CanMinimize
        {
            get { return HasFlag(NativeMethods.TaskDialogFlags.CanMinimize); }
            set { SetFlag(NativeMethods.TaskDialogFlags.CanMinimize, value); }
        }

        #endregion

        #region Private and Protected Methods
        private bool HasFlag(NativeMethods.TaskDialogFlags flag)
        {
            // Returns true only when every bit of flag is set.
            return ((_config.Flags & flag) == flag);
        }

        private void SetFlag(NativeMethods.TaskDialogFlags flag, bool value)
        {
            if (value)
                _config.Flags |= flag;
            else
                _config.Flags &= ~flag;
        }

        /// <summary>
        /// A new config clears every text, icon, flag and width and attaches the callback again.
        /// Subscribed event handlers stay attached.
        /// </summary>
        public override void Reset()
        {
            ResetConfig();
            _buttons.Clear();
            _radioButtons.Clear();
        }

        protected override bool RunDialog(IntPtr hwndOwner)
        {
            // The owner handle is written into the shared config, so each show uses the latest
            // owner.
            _config.Parent = hwndOwner;

            bool result = ShowTaskDialog(ref _config, _buttons, _radioButtons, out _selectedButton, out _selectedRadioButton, out _verificationCheckedResult);
            if (!result)
            {
                // On failure, all three results are overwritten, so stale values from a previous
                // show never remain.
                _selectedButton = -1;
                _selectedRadioButton = -1;
                _verificationCheckedResult = false;
            }

            return result;
        }
        #endregion

        #region Fields
        /// <summary>
        /// A mutable struct held in a field and passed by ref, so the native call and its cleanup
        /// act on this copy.
        /// </summary>
        NativeMethods.TaskDialogConfig _config;
        List<TaskDialogButton> _buttons = new List<TaskDialogButton>();
        List<TaskDialogButton> _radioButtons = new List<TaskDialogButton>();
        int _selectedButton;
        int _selectedRadioButton;
        bool _verificationCheckedResult;
        #endregion

    }
}
