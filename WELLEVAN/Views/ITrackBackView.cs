/*
 * View contract for a trackback list filtered by category and log IDs.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
    public interface ITrackBackView
    {
        List<TrackBack> tbList { get; set; }
        int catID { get; }
        int logID { get; }
    }
}
