/*
 * Hands out one shared Settings object, created on the first read of Value.
 */
namespace Houston.Properties
{
    using System.Configuration;
    using System.Threading;

    public class Settings : ApplicationSettingsBase
    {
        private static Settings m_Value;
        private static object m_SyncObject = new object();

        public Settings()
        {
        }

        public static Settings Value
        {
            get
            {
                // The outer check skips the lock once the object exists; the inner one stops two
                // threads that both saw null from each creating one.
                if (m_Value == null)
                {
                    Monitor.Enter(m_SyncObject);
                    try
                    {
                        if (m_Value == null)
                        {
                            m_Value = new Settings();
                        }
                    }
                    finally
                    {
                        // Releases the lock even if the constructor throws.
                        Monitor.Exit(m_SyncObject);
                    }
                }
                return m_Value;
            }
        }
    }
}
