/*
 * Runs a small minimized window whose tray icon menu lists the add-ons a PluginManager finds. The
 * constructor builds the controls and then fills the menu. Choosing a menu entry passes the
 * entry's Name to the manager to launch, and double-clicking the tray icon launches the first
 * add-on in the list. Both handlers read the manager's shared list.
 */
namespace Houston
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Houston.Data;

    internal class ConfigForm : Form
    {
        private IContainer components;
        private Label label1;
        private NotifyIcon houstonNotifyIcon;
        private ContextMenuStrip houstonContexMenu;
        private ToolStripMenuItem closeMenuItem;
        private PluginManager pluginManager = new PluginManager();

        public ConfigForm()
        {
            this.InitializeComponent();
            // This must follow InitializeComponent, which puts the Close item into the menu that
            // RefreshContextMenu keeps as its last entry.
            this.RefreshContextMenu();
        }

        private void closeMenuItem_Click(object sender, EventArgs e)
        {
            this.houstonNotifyIcon.Dispose();
            base.Dispose();
        }

        private void houstonContexMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Every click arrives here, Close included; a name that matches no add-on, such as
            // closeMenuItem, makes LaunchPlugin do nothing.
            this.pluginManager.LaunchPlugin(e.ClickedItem.Name);
        }

        private void RefreshContextMenu()
        {
            List<ToolStripItem> list = new List<ToolStripItem>();
            this.pluginManager.RefreshPluginList();
            foreach (PluginInfo info in this.pluginManager.PluginList)
            {
                ToolStripItem item = new ToolStripMenuItem();
                item.Text = info.Label;
                // The add-on's Name becomes the item name, so the click handler can look the
                // add-on up again.
                item.Name = info.Name;
                item.Image = info.PluginIcon.ToBitmap();
                list.Add(item);
            }
            // The last item is the Close entry; it is saved before the clear so the menu ends with
            // the add-ons, a separator, then Close.
            ToolStripItem closeItem = this.houstonContexMenu.Items[this.houstonContexMenu.Items.Count - 1];
            this.houstonContexMenu.Items.Clear();
            this.houstonContexMenu.Items.AddRange(list.ToArray());
            this.houstonContexMenu.Items.Add(new ToolStripSeparator());
            this.houstonContexMenu.Items.Add(closeItem);
        }

        private void houstonNotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.pluginManager.PluginList.Count > 0)
            {
                PluginInfo info = this.pluginManager.PluginList[0];
                this.pluginManager.LaunchPlugin(info.Name);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(ConfigForm));
            this.label1 = new Label();
            this.houstonNotifyIcon = new NotifyIcon(this.components);
            this.houstonContexMenu = new ContextMenuStrip(this.components);
            this.closeMenuItem = new ToolStripMenuItem();
            this.houstonContexMenu.SuspendLayout();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(78, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "All works fine...";
            this.houstonNotifyIcon.ContextMenuStrip = this.houstonContexMenu;
            this.houstonNotifyIcon.Icon = (Icon) manager.GetObject("houstonNotifyIcon.Icon");
            this.houstonNotifyIcon.Text = "Houston";
            this.houstonNotifyIcon.Visible = true;
            this.houstonNotifyIcon.MouseDoubleClick += new MouseEventHandler(this.houstonNotifyIcon_MouseDoubleClick);
            this.houstonContexMenu.AllowDrop = true;
            this.houstonContexMenu.Items.AddRange(new ToolStripItem[] { this.closeMenuItem });
            this.houstonContexMenu.Name = "houstonContexMenu";
            this.houstonContexMenu.Size = new Size(112, 26);
            this.houstonContexMenu.ItemClicked += new ToolStripItemClickedEventHandler(this.houstonContexMenu_ItemClicked);
            this.closeMenuItem.Name = "closeMenuItem";
            this.closeMenuItem.Size = new Size(111, 22);
            this.closeMenuItem.Text = "Close";
            this.closeMenuItem.Click += new EventHandler(this.closeMenuItem_Click);
            base.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(282, 39);
            base.Controls.Add(this.label1);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.Name = "ConfigForm";
            base.ShowInTaskbar = false;
            this.Text = "Houston v1.1";
            base.WindowState = FormWindowState.Minimized;
            this.houstonContexMenu.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
