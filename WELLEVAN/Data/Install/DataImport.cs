using WELLEVAN.Entity;

namespace WELLEVAN.Data.Install
{
	/// <summary>
	/// Summary description for DataImport
	/// </summary>
	public class DataImport
	{
		/// <summary>
		/// This class has no state or members beyond this parameterless constructor.
		/// </summary>
		public DataImport()
		{
		}

      
    }
}
