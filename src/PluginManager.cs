/*
 * Keeps the add-on list read from disk and starts an add-on by name. RefreshPluginList replaces
 * the whole list with a fresh scan. LaunchPlugin looks the name up, loads its library again and
 * runs each type in it that implements IHouston, passing the add-on's folder.
 */
using System;
using System.Collections.Generic;
using HoustonInterface;
using Houston.Data;
using System.Reflection;

namespace Houston
{
    public class PluginManager
    {
        public List<PluginInfo> PluginList = new List<PluginInfo>();

        public PluginManager()
        {
        }

        public void RefreshPluginList()
        {
            Houston.Reader.PluginReader reader = new Houston.Reader.PluginReader();
            PluginList = reader.readPlugins();
        }

        public void LaunchPlugin(string pluginName)
        {
            PluginInfo plugin = findPlugin(pluginName);
            // An unknown name, such as the Close item's, does nothing.
            if(plugin != null)
            {
                Assembly plugInAssembly = Assembly.LoadFile(plugin.DllPath);
                foreach (Type type in plugInAssembly.GetTypes())
                {
                    foreach (Type intface in type.GetInterfaces())
                    {
                        if (intface.Equals(typeof(IHouston)))
                        {
                            IHouston iHoustonPlugin = (IHouston)Activator.CreateInstance(type);
                            iHoustonPlugin.runPlugin(plugin.DirectoryName);
                        }
                    }
                }
            }
        }

        private PluginInfo findPlugin(string pluginName)
        {
            foreach (PluginInfo pluginInfo in PluginList)
            {
                // Matching is exact and case-sensitive; with duplicate names, the first entry in
                // list order wins.
                if (pluginInfo.Name.Equals(pluginName))
                    return pluginInfo;
            }
            return null;
        }
    }
}
