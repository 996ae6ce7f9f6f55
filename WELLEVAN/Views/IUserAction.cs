/*
 * Extends IAction for users with validation and by-name events, a Valid flag and repassword.
 */
using System;

using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
   public interface IUserAction:IAction<User>
    {
       event EventHandler ValidateUserHandler;
       event EventHandler DataByName;
       bool Valid { get; set; }
        string repassword { get; set; }
      
    }
}
