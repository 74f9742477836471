using System;
using System.Drawing;
using System.IO;
using HoustonInterface;

namespace Hello
{
    /// <summary>
    /// Example add-on: each run appends a line to hello.txt in the folder Houston hands it.
    /// </summary>
    public class HelloPlugin : IHouston
    {
        public string getPluginName()
        {
            return "Hello World";
        }

        public Icon getPluginIcon()
        {
            return SystemIcons.Information;
        }

        public void runPlugin(string directory)
        {
            File.AppendAllText(directory + "hello.txt", "Hello from " + directory + Environment.NewLine);
        }
    }
}
