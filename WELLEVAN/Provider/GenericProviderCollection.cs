using System.Configuration.Provider;

namespace WELLEVAN.Provider
{
    /// <summary>
    /// 某一类提供程序的集合
    /// </summary>
    public class GenericProviderCollection<T> : ProviderCollection where T : ProviderBase
    {
    }
}
