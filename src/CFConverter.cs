using System;
using System.Xml;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Claunia.PropertyList;

namespace Com.Apple.CoreFoundation
{
	/// <summary>
	/// Converts between plist xml data and managed property list objects.
	/// </summary>
	public partial class CFConverter {
		/// <summary>
		/// Converts a string in a plist xml data format to a managed property list
		/// </summary>
		/// <param name="inString">Xml plist data expressed as a string</param>
		/// <returns>Chosen .NET managed property list type and data</returns>
		public static Object ManagedPropertyListFromXMLData( string inString ) {
			Object mngdPlist;
			byte[] inBytes;
			
			// Convert the string to an array of bytes
			UTF8Encoding enc = null;
			inBytes = null;

			// A null string yields null without calling the byte-array overload, so that overload
			// never sees null from here.
			if ( inString != null ) 
			{
				enc = new UTF8Encoding();
				// The string is encoded with the encoding that its XML declaration names, else as UTF-8.
				Match decl = Regex.Match( inString, "^<\\?xml[^>]*encoding\\s*=\\s*[\"']([^\"']+)" );
				inBytes = decl.Success ? Encoding.GetEncoding( decl.Groups[1].Value ).GetBytes( inString ) : enc.GetBytes( inString );
				
				// Call the managed def
				mngdPlist = CFConverter.ManagedPropertyListFromXMLData( inBytes );
			} 
			else 
			{
				mngdPlist = null;
			}

			return mngdPlist;
		}

		/// <summary>
		/// Converts plist data to a managed property list
		/// </summary>
		/// <param name="inBytes">Plist data as an array of bytes</param>
		/// <returns>Chosen .NET managed property list type and data, or null where it can't be parsed</returns>
		public static Object ManagedPropertyListFromXMLData( byte[] inBytes ) {
			try {
				return PropertyListParser.Parse( inBytes ).ToObject();
			} catch ( Exception e ) {
				CoreFoundationSettings.Log?.Error( e, "Could not convert plist data" );
				return null;
			}
		}


		/// <summary>
		/// Converts an object from one of the managed property list types to a data stream
		/// and returns it as a string.
		/// </summary>
		/// <param name="plist">Managed property list object</param>
		/// <returns>Data stream for plist xml data expressed as a string</returns>
		public static string XMLStringFromManagedPropertyList( Object plist ) 
		{
			byte[] strBytes;
			
			UTF8Encoding enc = null;
			strBytes = null;

			// This decodes as UTF-8, matching the string overload, so a round trip keeps non-ASCII
			// text.
			enc = new UTF8Encoding();
				
			// Call the managed def
			strBytes = CFConverter.XMLDataFromManagedPropertyList( plist );
				
			// Convert the array of bytes to a string
			// The returned string may still carry the XML declaration from the byte output.
			return enc.GetString( strBytes );
		
        }

		/// <summary>
		/// Converts an object from one of the managed property list types to plist xml data.
		/// </summary>
		/// <param name="plist">Managed property list object</param>
		/// <returns>Plist xml data as UTF-8 bytes with no byte-order mark</returns>
		public static byte[] XMLDataFromManagedPropertyList( Object plist ) {
			return new UTF8Encoding().GetBytes( NSObject.Wrap( plist ).ToXmlPropertyList() );
		}

	}
}
