/*
 * Event argument types that carry the user an operation concerns. The subclass names the
 * operation, so handlers can tell them apart by type.
 */
using System;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
    public class UserEventArgs : EventArgs
    {
        User _user;
        /// <summary>
        /// Leaves CurrentUser null.
        /// </summary>
        public UserEventArgs() { }
        public UserEventArgs(User user)
        { _user = user; }
        /// <summary>
        /// Read-only and fixed at construction.
        /// </summary>
        public User CurrentUser { get { return _user; } }
    }
    public class UserUpdateEventArgs : UserEventArgs
    {
        public UserUpdateEventArgs(User user) : base(user) { }
    }
    public class UserDeleteEventArgs : UserEventArgs
    {
        public UserDeleteEventArgs(User user) : base(user) { }
    }
    public class UserSelectEventArgs : UserEventArgs
    {
        public UserSelectEventArgs(User user) : base(user) { }
    }
    public class UserInsertEventArgs : UserEventArgs
    {
        public UserInsertEventArgs(User user) : base(user) { }
    }
}
