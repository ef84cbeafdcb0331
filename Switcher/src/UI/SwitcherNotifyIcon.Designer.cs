namespace Switcher.UI {
    partial class SwitcherNotifyIcon {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.NotifyIcon _notifyIcon;
        private System.Windows.Forms.ContextMenuStrip _contextMenu;
        private System.Windows.Forms.ToolStripMenuItem _settingsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _beginSessionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _hideIconMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _exitMenuItem;


        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this._notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this._contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._settingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._beginSessionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._hideIconMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenu.SuspendLayout();

            this._notifyIcon.ContextMenuStrip = this._contextMenu;
            this._notifyIcon.Text = "Switcher";

            this._contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._settingsMenuItem,
            this._beginSessionMenuItem,
            this._hideIconMenuItem,
            this.toolStripSeparator1,
            this._exitMenuItem});
            this._contextMenu.Name = "contextMenuStrip1";
            this._contextMenu.Size = new System.Drawing.Size(143, 106);

            this._settingsMenuItem.Name = "_settingsMenuItem";
            this._settingsMenuItem.Size = new System.Drawing.Size(142, 24);
            this._settingsMenuItem.Text = "&Settings...";

            this._beginSessionMenuItem.Name = "_beginSessionMenuItem";
            this._beginSessionMenuItem.Size = new System.Drawing.Size(142, 24);
            this._beginSessionMenuItem.Text = "S&witch";

            this._hideIconMenuItem.Name = "_hideIconMenuItem";
            this._hideIconMenuItem.Size = new System.Drawing.Size(142, 24);
            this._hideIconMenuItem.Text = "&Hide Icon";

            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(139, 6);

            this._exitMenuItem.Name = "_exitMenuItem";
            this._exitMenuItem.Size = new System.Drawing.Size(142, 24);
            this._exitMenuItem.Text = "E&xit";
            this._contextMenu.ResumeLayout(false);
        }
    }
}
