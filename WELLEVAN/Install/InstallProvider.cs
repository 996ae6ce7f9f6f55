/*
 * Abstract base for setup providers. The static initializer loads the providers configured under
 * the "Install" section and captures the default one through the out parameter, and Instance
 * returns it. Subclasses supply database creation, connection testing and initial blog setup.
 */
using System.Configuration.Provider;
using WELLEVAN.Data;
using System.Collections.Specialized;
using WELLEVAN.Provider;

namespace WELLEVAN.Install
{
    public abstract class InstallProvider : ProviderBase
    {
        #region 
        private static InstallProvider provider;
        /// <summary>
        /// provider has no initializer of its own, so the value written here through out is what
        /// Instance returns.
        /// </summary>
        private static GenericProviderCollection<InstallProvider> providers = ProviderConfigurationHelper.LoadProviderCollection<InstallProvider>("Install", out provider);

        public static InstallProvider Instance()
        {
            return provider;
        }
        #endregion

        #region 子类的具体实现方法

        public InstallProvider db;

        public abstract void InitializeDataBase(string dataSource, string dataName, string userName, string password);

        public abstract bool TestConnection(string dataSource, string dataName, string userName, string password);

        public abstract void InitBlog(string adminName, string adminPassword, string blogTitle);

        public override void Initialize(string name, NameValueCollection config)
        {

            base.Initialize(name, config);
        }

        #endregion
    }
}
