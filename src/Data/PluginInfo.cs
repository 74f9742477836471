/*
 * Holds what the reader finds for one add-on: menu label, lookup name, library path, folder and
 * icon.
 */
using System.Drawing;

namespace Houston.Data
{
    public class PluginInfo
    {
        public string Label;
        public string DllPath;
        public string Name;
        public string DirectoryName;
        public Icon PluginIcon;

        public PluginInfo()
        { }
    }
}
