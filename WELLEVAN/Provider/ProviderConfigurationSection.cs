/*
 * Section type exposing a defaultProvider attribute (empty string when absent) and a providers
 * list of ProviderSettings, which ProviderConfigurationHelper reads.
 */
using System.Configuration;

namespace WELLEVAN.Provider
{
    /// <summary>
    /// 提供程序配置节: defaultProvider 属性和 &lt;providers&gt; 列表
    /// </summary>
    public class ProviderConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("defaultProvider", DefaultValue = "")]
        public string DefaultProvider
        {
            get { return (string)base["defaultProvider"]; }
        }

        [ConfigurationProperty("providers")]
        public ProviderSettingsCollection Providers
        {
            get { return (ProviderSettingsCollection)base["providers"]; }
        }
    }
}
