using System;
using WELLEVAN.Entity;
using WELLEVAN.Framework;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Views
{
    public class GuestBookEventArgs : EventArgs
    {
        GuestBook _gbook;
        public GuestBookEventArgs() { }
        public GuestBookEventArgs(GuestBook gbook)
        { _gbook = gbook; }
        public GuestBook InserGbook { get { return _gbook; } }
    }

    public class GuestBookUpdateEventArgs : GuestBookEventArgs
    {
        public GuestBookUpdateEventArgs(GuestBook book) : base(book) { }
    }
    public class GuestBookDeleteEventArgs : GuestBookEventArgs
    {
        public GuestBookDeleteEventArgs(GuestBook book) : base(book) { }
    }
    public class GuestBookSelectEventArgs : GuestBookEventArgs
    {
        public GuestBookSelectEventArgs(GuestBook book) : base(book) { }
    }
    public class GuestBookInsertEventArgs : GuestBookEventArgs
    {
        public GuestBookInsertEventArgs(GuestBook book) : base(book) { }
    }
}
