/*
 * Reads a named provider configuration section, creates every provider it lists by reflection, and
 * initializes each one with its configured name and parameters. Returns the collection, read-only,
 * and the default provider through the out parameter.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Provider;

namespace WELLEVAN.Provider
{
    public static class ProviderConfigurationHelper
    {
        /// <summary>
        /// 创建配置节中的全部提供程序, defaultProvider 为配置节指定的默认提供程序
        /// </summary>
        public static GenericProviderCollection<T> LoadProviderCollection<T>(string sectionName, out T defaultProvider) where T : ProviderBase
        {
            ProviderConfigurationSection section = (ProviderConfigurationSection)ConfigurationManager.GetSection(sectionName);
            if (section == null)
            {
                throw new ConfigurationErrorsException("配置节 " + sectionName + " 不存在");
            }
            GenericProviderCollection<T> providers = new GenericProviderCollection<T>();
            foreach (ProviderSettings settings in section.Providers)
            {
                // Because throwOnError is true, an unknown type name throws here instead of
                // producing null. The cast throws if the created type does not derive from T.
                T provider = (T)Activator.CreateInstance(Type.GetType(settings.Type, true));
                // Passes a copy, so changes the provider makes to its parameters never reach the
                // configuration settings.
                provider.Initialize(settings.Name, new NameValueCollection(settings.Parameters));
                providers.Add(provider);
            }
            // From here on, adding to the returned collection throws.
            providers.SetReadOnly();
            // A name that is not in the collection indexes to null. So an empty or unknown
            // defaultProvider leaves defaultProvider null rather than throwing.
            defaultProvider = (T)providers[section.DefaultProvider];
            return providers;
        }
    }
}
