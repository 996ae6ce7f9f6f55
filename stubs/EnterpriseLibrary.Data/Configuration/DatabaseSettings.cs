// Stand-in for Enterprise Library Data (Microsoft.Practices.EnterpriseLibrary.Data.Configuration.DatabaseSettings):
// the <dataConfiguration defaultDatabase="..."/> section naming the default connection string.
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Configuration
{
    public class DatabaseSettings : ConfigurationSection
    {
        [ConfigurationProperty("defaultDatabase", IsRequired = true)]
        public string DefaultDatabase
        {
            get { return (string)this["defaultDatabase"]; }
        }
    }
}
