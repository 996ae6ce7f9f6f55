/*
 * Maps the blog's database tables to classes for LINQ to SQL: a DataContext hands out typed
 * tables, and each entity class binds its properties to columns through attributes. Every property
 * setter raises PropertyChanging before writing and PropertyChanged after, which is how the
 * context's change tracker learns what to update when changes are submitted. Association
 * properties wrap an EntityRef and, when set, also assign the matching property on the other
 * entity so both ends of a relationship agree.
 */
namespace WELLEVAN.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="WELLEVAN")]
	public class BlogDataContext : global::System.Data.Linq.DataContext
	{
		/// <summary>
		/// A single static mapping source is shared by every context built without an explicit one,
		/// so the mapping attributes on the entity classes are read once rather than per instance.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		/// <summary>
		/// Takes its connection string from the application settings entry, so changing the target
		/// database needs no code change.
		/// </summary>
		public BlogDataContext() : 
				base(global::WELLEVAN.Properties.Settings.Default.WELLEVANConnectionString, mappingSource)
		{
		}

		public BlogDataContext(string connection) : 
				base(connection, mappingSource)
		{
		}

		public BlogDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}

		/// <summary>
		/// Here the mappingSource parameter hides the static field, so the caller's mapping source
		/// is passed to the base instead of the shared one.
		/// </summary>
		public BlogDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}

		public BlogDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}

		/// <summary>
		/// Each table property just calls GetTable for its entity type; the result is used both for
		/// queries and for queuing inserts and deletes on this context.
		/// </summary>
		public global::System.Data.Linq.Table<blog_Category> blog_Categories
		{
			get
			{
				return this.GetTable<blog_Category>();
			}
		}

		public global::System.Data.Linq.Table<aspnet_Path> aspnet_Paths
		{
			get
			{
				return this.GetTable<aspnet_Path>();
			}
		}
		
		public global::System.Data.Linq.Table<blog_Article> blog_Articles
		{
			get
			{
				return this.GetTable<blog_Article>();
			}
		}
		
		public global::System.Data.Linq.Table<blog_Setting> blog_Settings
		{
			get
			{
				return this.GetTable<blog_Setting>();
			}
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.blog_Category")]
	public class blog_Category : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One args object with an empty property name is reused for every PropertyChanging event,
		/// since the notice only has to say that the entity is about to change, not which member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _CatID;
		
		private System.Guid _PathID;
		
		private string _Name;
		
		private int _OrderID;
		
		private int _ArticleCount;
		
		private bool _IsHidden;
		
		private bool _IsLocked;
		
		private System.Nullable<System.Guid> _ParentID;
		
		private string _ReWriteUrl;
		
		/// <summary>
		/// Holds the related article; it starts as default, meaning nothing is loaded or assigned
		/// yet.
		/// </summary>
		private EntityRef<blog_Article> _blog_Article;

		public blog_Category()
		{
			this._blog_Article = default(EntityRef<blog_Article>);
		}

		/// <summary>
		/// CatID is both the primary key and the key of the article association (ThisKey and
		/// OtherKey are both CatID).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CatID", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid CatID
		{
			get
			{
				return this._CatID;
			}
			set
			{
				if ((this._CatID != value))
				{
					// Once the article reference is loaded or assigned, the key must follow that
					// reference, so a direct change throws; change blog_Article instead.
					if (this._blog_Article.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// Changing is raised before the field is written so the tracker can capture
					// the old state first.
					this.SendPropertyChanging();
					this._CatID = value;
					this.SendPropertyChanged("CatID");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PathID", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid PathID
		{
			get
			{
				return this._PathID;
			}
			set
			{
				if ((this._PathID != value))
				{
					this.SendPropertyChanging();
					this._PathID = value;
					this.SendPropertyChanged("PathID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderID", DbType="Int NOT NULL")]
		public int OrderID
		{
			get
			{
				return this._OrderID;
			}
			set
			{
				if ((this._OrderID != value))
				{
					this.SendPropertyChanging();
					this._OrderID = value;
					this.SendPropertyChanged("OrderID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ArticleCount", DbType="Int NOT NULL")]
		public int ArticleCount
		{
			get
			{
				return this._ArticleCount;
			}
			set
			{
				if ((this._ArticleCount != value))
				{
					this.SendPropertyChanging();
					this._ArticleCount = value;
					this.SendPropertyChanged("ArticleCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsHidden", DbType="Bit NOT NULL")]
		public bool IsHidden
		{
			get
			{
				return this._IsHidden;
			}
			set
			{
				if ((this._IsHidden != value))
				{
					this.SendPropertyChanging();
					this._IsHidden = value;
					this.SendPropertyChanged("IsHidden");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsLocked", DbType="Bit NOT NULL")]
		public bool IsLocked
		{
			get
			{
				return this._IsLocked;
			}
			set
			{
				if ((this._IsLocked != value))
				{
					this.SendPropertyChanging();
					this._IsLocked = value;
					this.SendPropertyChanged("IsLocked");
				}
			}
		}
		
		/// <summary>
		/// Comparing nullable Guids with != treats two nulls as equal, so setting null over null
		/// raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentID", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> ParentID
		{
			get
			{
				return this._ParentID;
			}
			set
			{
				if ((this._ParentID != value))
				{
					this.SendPropertyChanging();
					this._ParentID = value;
					this.SendPropertyChanged("ParentID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReWriteUrl", DbType="NVarChar(100) NOT NULL", CanBeNull=false)]
		public string ReWriteUrl
		{
			get
			{
				return this._ReWriteUrl;
			}
			set
			{
				if ((this._ReWriteUrl != value))
				{
					this.SendPropertyChanging();
					this._ReWriteUrl = value;
					this.SendPropertyChanged("ReWriteUrl");
				}
			}
		}
		
		/// <summary>
		/// Foreign-key side of the link to blog_Article, matched on CatID at both ends.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="blog_Article_blog_Category", Storage="_blog_Article", ThisKey="CatID", OtherKey="CatID", IsForeignKey=true)]
		public blog_Article blog_Article
		{
			get
			{
				return this._blog_Article.Entity;
			}
			set
			{
				blog_Article previousValue = this._blog_Article.Entity;
				// The second condition lets even a repeated or null assignment go through while
				// the reference has never been loaded or assigned, so that first assignment marks
				// it as assigned.
				if (((previousValue != value) 
							|| (this._blog_Article.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// Detaches the old article: this side is cleared first, then the old article's
					// blog_Category is set to null, so neither entity keeps pointing at the other.
					if ((previousValue != null))
					{
						this._blog_Article.Entity = null;
						previousValue.blog_Category = null;
					}
					this._blog_Article.Entity = value;
					if ((value != null))
					{
						// Sets the back-reference on the new article so both ends stay in step.
						value.blog_Category = this;
						// Writes the field directly rather than through CatID, whose setter would
						// throw now that the reference is assigned. For example, an article whose
						// CatID is G leaves this category with _CatID equal to G.
						this._CatID = value.CatID;
					}
					else
					{
						// Clearing the article resets the key to Guid.Empty, not to null, because
						// the column is NOT NULL.
						this._CatID = default(System.Guid);
					}
					this.SendPropertyChanged("blog_Article");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when no handler is attached, so entities used outside a context cost only
		/// the comparison.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, a new args object carrying the property's name is created on
		/// every call.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.aspnet_Paths")]
	public class aspnet_Path : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _ApplicationId;
		
		private System.Guid _PathId;
		
		private string _Path;
		
		private string _LoweredPath;
		
		/// <summary>
		/// Holds the single related setting; it starts unloaded and unassigned.
		/// </summary>
		private EntityRef<blog_Setting> _blog_Settings;

		public aspnet_Path()
		{
			this._blog_Settings = default(EntityRef<blog_Setting>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ApplicationId", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid ApplicationId
		{
			get
			{
				return this._ApplicationId;
			}
			set
			{
				if ((this._ApplicationId != value))
				{
					this.SendPropertyChanging();
					this._ApplicationId = value;
					this.SendPropertyChanged("ApplicationId");
				}
			}
		}
		
		/// <summary>
		/// Although this is the key of the settings association, its setter has no guard, because
		/// this side is not the foreign-key side.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PathId", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid PathId
		{
			get
			{
				return this._PathId;
			}
			set
			{
				if ((this._PathId != value))
				{
					this.SendPropertyChanging();
					this._PathId = value;
					this.SendPropertyChanged("PathId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Path", DbType="NVarChar(256) NOT NULL", CanBeNull=false)]
		public string Path
		{
			get
			{
				return this._Path;
			}
			set
			{
				if ((this._Path != value))
				{
					this.SendPropertyChanging();
					this._Path = value;
					this.SendPropertyChanged("Path");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoweredPath", DbType="NVarChar(256) NOT NULL", CanBeNull=false)]
		public string LoweredPath
		{
			get
			{
				return this._LoweredPath;
			}
			set
			{
				if ((this._LoweredPath != value))
				{
					this.SendPropertyChanging();
					this._LoweredPath = value;
					this.SendPropertyChanged("LoweredPath");
				}
			}
		}
		
		/// <summary>
		/// IsUnique with IsForeignKey false makes this the principal side of a one-to-one link: at
		/// most one blog_Setting row per path, with the key column on the setting.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="aspnet_Path_blog_Setting", Storage="_blog_Settings", ThisKey="PathId", IsUnique=true, IsForeignKey=false)]
		public blog_Setting blog_Settings
		{
			get
			{
				return this._blog_Settings.Entity;
			}
			set
			{
				blog_Setting previousValue = this._blog_Settings.Entity;
				// The same rule as in blog_Category applies here: the body runs on a real change
				// or when the reference was never loaded or assigned.
				if (((previousValue != value) 
							|| (this._blog_Settings.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._blog_Settings.Entity = null;
						previousValue.aspnet_Path = null;
					}
					this._blog_Settings.Entity = value;
					if ((value != null))
					{
						// No key is copied here, unlike in blog_Category, because the key lives on
						// the setting and is not written by this setter.
						value.aspnet_Path = this;
					}
					this.SendPropertyChanged("blog_Settings");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
