/*
 * Holds one static NLog logger, shared process-wide, that the plist converter writes parse errors
 * to.
 */
using NLog;

namespace Com.Apple.CoreFoundation
{
	public class CoreFoundationSettings
	{
		#region Public Members

		public static Logger Log 
		{
			get 
			{
				return mLogger;
			}
			set
			{
				mLogger = value;
			}
		}
		#endregion
		#region Member Variables
		/// <summary>
		/// Starts null, so failed conversions log nothing until a logger is assigned.
		/// </summary>
		private static Logger mLogger = null;
		#endregion

	}
}
