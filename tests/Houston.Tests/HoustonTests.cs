/*
 * Drives Houston's ConfigForm and PluginManager from outside by reading private fields and calling
 * protected On... handlers through reflection, so no window has to be shown or clicked. The
 * constructor builds a temporary working folder holding plugins/Hello/Hello.dll and makes it the
 * current directory, and Dispose switches back and deletes it. The tests check the tray menu's
 * layout, running the Hello add-on from a menu click and from a double-click, closing, and how the
 * scan treats missing add-on folders or libraries.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Houston.Tests
{
    /// <summary>
    /// Each test works in a fresh working folder holding plugins/Hello/Hello.dll, as Houston scans
    /// plugins under the working directory. One class, so the tests never run in parallel.
    /// </summary>
    public class HoustonTests : IDisposable
    {
        /// <summary>
        /// Private and protected instance members, used by both Field and Raise.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the directory from
        /// before the switch, and Dispose restores it.
        /// </summary>
        private readonly string previousDirectory = Environment.CurrentDirectory;
        /// <summary>
        /// A random name gives every test its own empty folder.
        /// </summary>
        private readonly string workDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string helloDirectory;
        private readonly string helloText;

        public HoustonTests()
        {
            this.helloDirectory = Path.Combine(this.workDirectory, "plugins", "Hello");
            // Hello writes to the folder it is handed plus "hello.txt", so this path is hit only
            // when that folder string ends with a separator.
            this.helloText = Path.Combine(this.helloDirectory, "hello.txt");
            Directory.CreateDirectory(this.helloDirectory);
            // Hello.dll has to be in the test output folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Hello.dll"), Path.Combine(this.helloDirectory, "Hello.dll"));
            // Switched last, so a failed copy throws before the current directory has changed.
            Environment.CurrentDirectory = this.workDirectory;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = this.previousDirectory;
            // Restoring the directory first matters, because Windows will not delete a folder that
            // is the process's current directory.
            Directory.Delete(this.workDirectory, true);
        }

        private static Form NewConfigForm()
        {
            // ConfigForm is internal, so it is found by name in PluginManager's assembly, and
            // passing true allows a non-public constructor.
            return (Form)Activator.CreateInstance(typeof(PluginManager).Assembly.GetType("Houston.ConfigForm"), true);
        }

        private static T Field<T>(Form form, string name)
        {
            // A renamed field makes GetField return null, so the test stops with a
            // NullReferenceException instead of a failed assertion.
            return (T)form.GetType().GetField(name, Hidden).GetValue(form);
        }

        /// <summary>Raises an event through the control's own On... method, as a user's click does.</summary>
        private static void Raise(object target, string method, EventArgs args)
        {
            target.GetType().GetMethod(method, Hidden).Invoke(target, new object[] { args });
        }

        [Fact]
        public void StartShowsTrayIconAndMenuOfAddOnsSeparatorAndClose()
        {
            using (Form form = NewConfigForm())
            {
                NotifyIcon icon = Field<NotifyIcon>(form, "houstonNotifyIcon");
                Assert.NotNull(icon.Icon);
                Assert.Equal("Houston", icon.Text);
                ToolStripItemCollection items = Field<ContextMenuStrip>(form, "houstonContexMenu").Items;
                // Expected: one entry per add-on, then a separator, then Close.
                Assert.Equal(3, items.Count);
                Assert.Equal("Hello World", items[0].Text);
                // The item's Name is the add-on name without its space.
                Assert.Equal("HelloWorld", items[0].Name);
                Assert.NotNull(items[0].Image);
                Assert.IsType<ToolStripSeparator>(items[1]);
                Assert.Equal("Close", items[2].Text);
            }
            // Without a plugins folder the form still builds, with only the separator and Close.
            Directory.Delete(Path.Combine(this.workDirectory, "plugins"), true);
            using (Form form = NewConfigForm())
            {
                Assert.Equal(2, Field<ContextMenuStrip>(form, "houstonContexMenu").Items.Count);
            }
        }

        [Fact]
        public void MenuClickRunsAFreshAddOnWithItsFolderEachTime()
        {
            using (Form form = NewConfigForm())
            {
                ContextMenuStrip menu = Field<ContextMenuStrip>(form, "houstonContexMenu");
                Raise(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(menu.Items[0]));
                // Two clicks on the same item are expected to add two lines, one per run.
                Raise(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(menu.Items[0]));
                string[] lines = File.ReadAllLines(this.helloText);
                Assert.Equal(2, lines.Length);
                // Each line ends with the folder Houston passed, so that folder must end in
                // "Hello\".
                Assert.All(lines, line => Assert.EndsWith("Hello\\", line));
            }
        }

        [Fact]
        public void DoubleClickRunsTheFirstAddOnAndNothingWhenThereIsNone()
        {
            using (Form form = NewConfigForm())
            {
                Raise(Field<NotifyIcon>(form, "houstonNotifyIcon"), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                Assert.Single(File.ReadAllLines(this.helloText));
            }
            // The plugins folder stays but is now empty.
            Directory.Delete(this.helloDirectory, true);
            using (Form form = NewConfigForm())
            {
                Assert.Equal(2, Field<ContextMenuStrip>(form, "houstonContexMenu").Items.Count);
                // With no add-on the double-click must not throw.
                Raise(Field<NotifyIcon>(form, "houstonNotifyIcon"), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
            }
        }

        [Fact]
        public void CloseDisposesTheFormAndLaunchesNoAddOn()
        {
            Form form = NewConfigForm();
            ContextMenuStrip menu = Field<ContextMenuStrip>(form, "houstonContexMenu");
            ToolStripItem close = menu.Items[menu.Items.Count - 1];
            Raise(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(close));
            // Both the menu's click event and the item's own click are raised, and neither may
            // launch an add-on.
            close.PerformClick();
            Assert.True(form.IsDisposed);
            Assert.False(File.Exists(this.helloText));
        }

        [Fact]
        public void LaunchWithANameNoAddOnHasRunsNothing()
        {
            PluginManager manager = new PluginManager();
            manager.RefreshPluginList();
            // Only the Name "HelloWorld" is expected to match, so the display text with its space
            // runs nothing.
            manager.LaunchPlugin("Hello World");
            Assert.False(File.Exists(this.helloText));
        }

        [Fact]
        public void ScanSkipsAFolderWithoutItsLibrary()
        {
            // A folder without a matching library must be skipped, leaving Hello as the only
            // entry.
            Directory.CreateDirectory(Path.Combine(this.workDirectory, "plugins", "Empty"));
            PluginManager manager = new PluginManager();
            manager.RefreshPluginList();
            Assert.Equal("HelloWorld", Assert.Single(manager.PluginList).Name);
        }
    }
}
