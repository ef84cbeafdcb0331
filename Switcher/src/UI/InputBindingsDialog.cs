using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Switcher.Input;
using Switcher.UI.Controls;

namespace Switcher.UI
{
    /// <summary>
    /// Lists the commands with their bindings. The user picks a command, adds a binding of one of
    /// the trigger types, edits its trigger in that trigger's editor or removes it; GetBindings
    /// gives back the edited bindings.
    /// </summary>
    public partial class InputBindingsDialog : Form
    {
        /// <summary>
        /// The edited bindings, in the order GetBindings returns them.
        /// </summary>
        private List<InputBinding> _bindings = new List<InputBinding>();

        /// <summary>
        /// One editor per trigger type, created when a binding of that type is first shown. The
        /// editors stay in the editor panel, so they are disposed with the dialog.
        /// </summary>
        private Dictionary<Type, IInputTriggerEditor> _editors = new Dictionary<Type, IInputTriggerEditor>();

        public InputBindingsDialog()
        {
            InitializeComponent();
        }

        public event EventHandler ResetPressed;

        protected virtual void OnResetPressed(EventArgs e)
        {
            if (ResetPressed != null)
            {
                ResetPressed(this, e);
            }
        }

        /// <summary>
        /// Shows or hides the Reset button.
        /// </summary>
        public bool ResetVisible
        {
            set { _resetButton.Visible = value; }
        }

        /// <summary>
        /// Adds an item for the trigger type to the Add button. The item adds a binding of the
        /// selected command with a new trigger of that type.
        /// </summary>
        public void AddTriggerType(Type type, string text, Image image)
        {
            _addButton.DropDownItems.Add(text, image, delegate
            {
                AddBinding(new InputBinding(SelectedCommand, (InputTrigger)Activator.CreateInstance(type)), true);
            });
        }

        /// <summary>
        /// Removes all commands and bindings.
        /// </summary>
        public void Clear()
        {
            _bindings.Clear();
            // Clearing the selection also empties the binding list.
            _commandList.Items.Clear();
        }

        public void AddCommands(IEnumerator<Command> commands, Command current)
        {
            while (commands.MoveNext())
            {
                Command command = commands.Current;
                SummaryListItemInserter.Add(_commandList, new SummaryListItem() { Group = command.Group, Text = command.Text, Description = command.Description, Tag = command });
            }

            _commandList.SelectedItem = FindCommandItem(current);
        }

        /// <summary>
        /// Adds copies of the bindings, so the given ones stay as they are if the dialog is
        /// cancelled. The binding at selectedIndex is selected; -1 selects none.
        /// </summary>
        public void AddBindings(InputBindingCollection bindings, int selectedIndex)
        {
            for (int i = 0; i < bindings.Count; i++)
            {
                AddBinding(bindings[i].Clone(), i == selectedIndex);
            }
        }

        /// <summary>
        /// Adds the binding itself, not a copy. Selecting it also selects its command.
        /// </summary>
        public void AddBinding(InputBinding binding, bool select)
        {
            _bindings.Add(binding);
            UpdateSummary(binding.Command);

            if (select)
            {
                _commandList.SelectedItem = FindCommandItem(binding.Command);
            }

            if (binding.Command == SelectedCommand)
            {
                ShowBindings(select ? binding : SelectedBinding);
            }
        }

        public InputBindingCollection GetBindings()
        {
            InputBindingCollection bindings = new InputBindingCollection();
            foreach (InputBinding binding in _bindings)
            {
                bindings.Add(binding);
            }
            return bindings;
        }

        private Command SelectedCommand
        {
            get
            {
                // Group rows and an empty selection give no command.
                SummaryListItem item = _commandList.SelectedItem as SummaryListItem;
                return (item == null) ? null : (Command)item.Tag;
            }
        }

        private InputBinding SelectedBinding
        {
            get
            {
                TileListItem item = _bindingList.SelectedItem;
                return (item == null) ? null : (InputBinding)item.Tag;
            }
        }

        private SummaryListItem FindCommandItem(Command command)
        {
            foreach (TileListItem item in _commandList.Items)
            {
                SummaryListItem commandItem = item as SummaryListItem;
                if (commandItem != null && commandItem.Tag == command)
                {
                    return commandItem;
                }
            }
            return null;
        }

        private static string GetTriggerText(InputTrigger trigger, InputTriggerTextOptions flags)
        {
            return trigger.ToString(flags | InputTriggerTextOptions.EmptyAsNone);
        }

        /// <summary>
        /// Shows the bindings of the command in its summary, for example "Press F1, Mouse up
        /// anywhere".
        /// </summary>
        private void UpdateSummary(Command command)
        {
            StringBuilder summary = new StringBuilder();
            foreach (InputBinding binding in _bindings)
            {
                if (binding.Command == command)
                {
                    if (summary.Length > 0)
                    {
                        summary.Append(", ");
                    }
                    summary.Append(GetTriggerText(binding.Trigger, InputTriggerTextOptions.ExcludeScope));
                }
            }
            FindCommandItem(command).Summary = summary.ToString();
        }

        /// <summary>
        /// Fills the binding list with the bindings of the selected command and selects the given
        /// one; null selects none.
        /// </summary>
        private void ShowBindings(InputBinding selected)
        {
            SummaryListItem selectedItem = null;

            _bindingList.Items.Clear();
            foreach (InputBinding binding in _bindings)
            {
                if (binding.Command == SelectedCommand)
                {
                    SummaryListItem item = new SummaryListItem() { Text = GetTriggerText(binding.Trigger, InputTriggerTextOptions.None), Tag = binding };
                    _bindingList.Items.Add(item);
                    if (binding == selected)
                    {
                        selectedItem = item;
                    }
                }
            }

            _bindingList.SelectedItem = selectedItem;
        }

        /// <summary>
        /// Shows the editor of the binding's trigger type, editing that trigger, and hides the
        /// others; null hides all.
        /// </summary>
        private void ShowEditor(InputBinding binding)
        {
            foreach (Control control in _editorPanel.Controls)
            {
                control.Visible = false;
            }

            if (binding != null)
            {
                Type type = binding.Trigger.GetType();
                IInputTriggerEditor editor;
                if (!_editors.TryGetValue(type, out editor))
                {
                    // The attribute is inherited, so a derived trigger type uses its base's editor
                    // unless it names its own.
                    InputTriggerEditorAttribute attribute = (InputTriggerEditorAttribute)Attribute.GetCustomAttribute(type, typeof(InputTriggerEditorAttribute));
                    editor = attribute.CreateEditor();
                    editor.TriggerUpdated += new EventHandler(_editor_TriggerUpdated);
                    ((Control)editor).Dock = DockStyle.Fill;
                    _editorPanel.Controls.Add((Control)editor);
                    _editors.Add(type, editor);
                }

                editor.Trigger = binding.Trigger;
                ((Control)editor).Visible = true;
            }
        }

        private void _editor_TriggerUpdated(object sender, EventArgs e)
        {
            // The visible editor always edits the selected binding's trigger, in place.
            InputBinding binding = SelectedBinding;
            ((SummaryListItem)_bindingList.SelectedItem).Text = GetTriggerText(binding.Trigger, InputTriggerTextOptions.None);
            UpdateSummary(binding.Command);
        }

        private void _commandList_SelectedIndexChanged(object sender, EventArgs e)
        {
            _addButton.Enabled = (SelectedCommand != null);
            ShowBindings(null);
        }

        private void _bindingList_SelectedIndexChanged(object sender, EventArgs e)
        {
            _removeButton.Enabled = (SelectedBinding != null);
            ShowEditor(SelectedBinding);
        }

        private void _removeButton_Click(object sender, EventArgs e)
        {
            InputBinding binding = SelectedBinding;
            _bindings.Remove(binding);
            UpdateSummary(binding.Command);
            ShowBindings(null);
        }

        private void _resetButton_Click(object sender, EventArgs e)
        {
            OnResetPressed(EventArgs.Empty);
        }
    }
}
