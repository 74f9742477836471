using System.Drawing;

namespace HoustonInterface
{
    /// <summary>
    /// The add-on contract. Houston creates each add-on with its public parameterless constructor.
    /// </summary>
    public interface IHouston
    {
        string getPluginName();

        Icon getPluginIcon();

        void runPlugin(string directory);
    }
}
