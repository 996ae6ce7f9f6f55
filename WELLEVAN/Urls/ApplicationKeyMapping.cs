/*
 * Pairs a location name with a case-insensitive, compiled regex; IsMatch is true when the pattern
 * matches anywhere in the URL, unless the pattern is anchored.
 */
using System.Text.RegularExpressions;
namespace WELLEVAN.Urls
{
	/// <summary>
	/// Summary description for ApplicationKeyMapping
	/// </summary>
	public class ApplicationKeyMapping {
		private string _locationName = null;
		private Regex regex = null;

		public ApplicationKeyMapping(string locationName, string pattern) {
			_locationName = locationName;
			regex =
				new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
		}

		public string LocationName {
			get {
				return _locationName;
			}
		}

		public bool IsMatch(string url) {
			return regex.IsMatch(url);
		}
	}
}
