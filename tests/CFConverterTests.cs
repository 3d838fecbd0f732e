/*
 * Checks that XML property lists convert to and from managed objects: each value kind parses under
 * two declared encodings, a written dictionary parses back equal, and malformed input yields null
 * with logging controlled by CoreFoundationSettings.Log.
 */
using System;
using System.Collections.Generic;
using NLog;
using NLog.Targets;
using Xunit;

namespace Com.Apple.CoreFoundation
{
	public class CFConverterTests
	{
		[Theory]
		[InlineData( "UTF-8" )]
		[InlineData( "utf-16" )]
		public void ReadsEachKindOfValue( string encoding ) {
			var plist = (Dictionary<string, object>)CFConverter.ManagedPropertyListFromXMLData( "<?xml version=\"1.0\" encoding=\"" + encoding + "\"?><plist><dict><key>s</key><string>Café</string><key>i</key><integer>7</integer><key>r</key><real>1.5</real><key>t</key><true/><key>d</key><data>AQI=</data><key>a</key><array><string>x</string></array></dict></plist>" );
			Assert.Equal( "Café", plist["s"] );
			// The value must be a boxed int, since Assert.Equal compares as object here and a
			// boxed long would not match.
			Assert.Equal( 7, plist["i"] );
			Assert.Equal( 1.5, plist["r"] );
			Assert.Equal( true, plist["t"] );
			// The data element's base64 text must decode to this byte array.
			Assert.Equal( new byte[] { 1, 2 }, plist["d"] );
			Assert.Equal( new object[] { "x" }, plist["a"] );
		}

		[Fact]
		public void WritesWhatReadsBack() {
			// The local DateTime must survive writing and reading for the dictionaries to compare
			// equal.
			var plist = new Dictionary<string, object> { { "name", "Zoë" }, { "when", new DateTime( 2026, 12, 13, 10, 0, 0, DateTimeKind.Local ) } };
			string xml = CFConverter.XMLStringFromManagedPropertyList( plist );
			Assert.StartsWith( "<?xml", xml );
			Assert.Equal( plist, CFConverter.ManagedPropertyListFromXMLData( xml ) );
		}

		[Fact]
		public void LogsWhatCannotBeRead() {
			CoreFoundationSettings.Log = null;
			Assert.Null( CFConverter.ManagedPropertyListFromXMLData( "<plist><dict>" ) );
			var target = new MemoryTarget();
			CoreFoundationSettings.Log = new LogFactory().Setup().LoadConfiguration( c => c.ForLogger().WriteTo( target ) ).GetLogger( "plist" );
			Assert.Null( CFConverter.ManagedPropertyListFromXMLData( "<plist><dict>" ) );
			Assert.Null( CFConverter.ManagedPropertyListFromXMLData( (string)null ) );
			// Of the two calls made after the logger was set, only one logs, and it logs at ERROR.
			Assert.Contains( "ERROR", Assert.Single( target.Logs ) );
		}
	}
}
