/*
 * View contract for the guest book: entry list and enabled flag.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
    public interface IGuestBookView
    {
        List<GuestBook> GBookList { get; set; }
        bool EnableGBook { get; set; }
    }
}
