/*
 * Holds a pair of integer bounds, Start and End, plus an optional string Replicekey, as plain
 * settable properties filled in by its two constructors.
 */
namespace WELLEVAN.Data.Business
{
    public class PageSetting
    {
        private int _start;
        private int _end;
        private string _replicekey;

        /// <summary>
        /// Leaves Replicekey null, and stores both bounds as given, with no check that start is at
        /// most end.
        /// </summary>
        public PageSetting(int start,int end){
            this.Start = start;
            this.End = end;
        }
         public PageSetting(int start, int end,string key){
               this.Start = start;
             this.End = end;
            this.Replicekey = key;
        }
        public int  Start
        {
            get { return _start; }
            set { _start = value; }
        }

        public int  End
        {
            get { return _end; }
            set { _end = value; }
        }
        public string Replicekey
        {
            get { return _replicekey; }
            set { _replicekey = value; }
        }
    }
}
