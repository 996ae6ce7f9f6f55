using System;
using WELLEVAN.Entity;
namespace WELLEVAN.Views
{
    /// <summary>
    /// Summary description for GuestBookEventArgs
    /// when you derive the GusetbookEventArgs class,
    /// make sure your class is effect for data bind.
    /// unused member ,such as Update be request to ValidUpdate 
    /// but if you want the class fit for databind,must data for GuestBookEventArgs
    /// </summary>
    public class GuestBookEventArgs:EventArgs
    {

        /// <summary>
        /// This is null when the parameterless constructor is used.
        /// </summary>
        private GuestBook _gbook ;
        public GuestBookEventArgs ()
        {
            
       }
         public GuestBookEventArgs(GuestBook gbook)
            {
            _gbook = gbook;
          }
        /// <summary>
        /// Every derived args type only passes its guest book to this base, so handlers read it
        /// here for any operation.
        /// </summary>
        public GuestBook InserGbook
        {
          get{ return _gbook;}
        }
    }

    /// <summary>
    /// The subclasses carry no extra data; the type alone tells update, delete, select and insert
    /// apart.
    /// </summary>
    public class GuestBookUpdateEventArgs : GuestBookEventArgs
    {
        public GuestBookUpdateEventArgs(GuestBook book)
            : base(book)
        {

        }

    }

    public class GuestBookDeleteEventArgs : GuestBookEventArgs
    {
        public GuestBookDeleteEventArgs(GuestBook book)
            : base(book)
        {

        }
    }

    public class GuestBookSelectEventArgs : GuestBookEventArgs
    {
        public GuestBookSelectEventArgs(GuestBook book)
            : base(book)
        {

        }
    }

   public class GuestBookInsertEventArgs : GuestBookEventArgs
    {
        public GuestBookInsertEventArgs(GuestBook book)
            : base(book)
        {

        }
    }
}
