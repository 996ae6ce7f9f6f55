using System;
using System.Configuration;
using System.Data.Linq.Mapping;

namespace WELLEVAN.Data
{
    /// <summary>
    /// Article row of BlogDataContext, linked to its category by CatID.
    /// </summary>
    [Table(Name = "dbo.blog_Article")]
    public class blog_Article
    {
        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid CatID { get; set; }

        public blog_Category blog_Category { get; set; }
    }

    /// <summary>
    /// Settings row of BlogDataContext, linked to its aspnet_Path.
    /// </summary>
    [Table(Name = "dbo.blog_Settings")]
    public class blog_Setting
    {
        public aspnet_Path aspnet_Path { get; set; }
    }
}

namespace WELLEVAN.Properties
{
    /// <summary>
    /// Application settings used by BlogDataContext.
    /// </summary>
    internal sealed class Settings
    {
        private static readonly Settings defaultInstance = new Settings();

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        public string WELLEVANConnectionString
        {
            get
            {
                ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["WELLEVANConnectionString"];
                return setting == null ? null : setting.ConnectionString;
            }
        }
    }
}
