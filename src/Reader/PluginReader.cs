/*
 * Scans the plugins folder under the working folder and builds one PluginInfo for each IHouston
 * type found in each subfolder's library. Each library is loaded and each such type is
 * instantiated once here, to ask it for its name and icon. A library with several such types gives
 * several entries that share one DllPath.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HoustonInterface;
using System.IO;
using Houston.Data;

namespace Houston.Reader
{
    public class PluginReader
    {
        /// <summary>
        /// The path is fixed when the reader is built, so a later change of working folder does not
        /// affect it.
        /// </summary>
        private string dir = Environment.CurrentDirectory + "\\plugins";

        public PluginReader() { }
       
        public List<PluginInfo> readPlugins()
        {
            List<PluginInfo> pluginList = new List<PluginInfo>();
            // Without a plugins folder in the working folder there are no add-ons.
            if (!Directory.Exists(this.dir))
                return pluginList;
            foreach (string path in Directory.GetDirectories(this.dir, "*"))
            {
                // The library must be named after its folder: "plugins\Foo" gives
                // "plugins\Foo\Foo.dll". A folder without it is skipped.
                string dllPath = path + path.Substring(path.LastIndexOf(Path.DirectorySeparatorChar)) + ".dll";
                if (!File.Exists(dllPath))
                    continue;
                Assembly plugInAssembly = Assembly.LoadFile(dllPath);
                foreach (Type type in plugInAssembly.GetTypes())
                {
                    foreach (Type intface in type.GetInterfaces())
                    {
                        if (intface.Equals(typeof(IHouston)))
                        {
                            IHouston plugin = (IHouston)Activator.CreateInstance(type);
                            PluginInfo pluginInfo = new PluginInfo();
                            pluginInfo.Label = plugin.getPluginName();
                            // Label keeps spaces for display and Name drops them, so "Disk Check"
                            // becomes "DiskCheck".
                            pluginInfo.Name = plugin.getPluginName().Replace(" ", "");
                            pluginInfo.DllPath = dllPath;
                            // The trailing separator is part of the folder passed to runPlugin.
                            pluginInfo.DirectoryName = path + "\\";
                            pluginInfo.PluginIcon = plugin.getPluginIcon();
                            pluginList.Add(pluginInfo);
                        }
                    }
                }
            }
            return pluginList;
        }
    }
}
