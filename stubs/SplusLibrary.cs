// A plain stand-in for the control processor's runtime, written from what the module calls. It is
// not the processor's runtime: it lets the module build and run on this machine.
using System;
using System.Globalization;
using System.Threading;
using Crestron.Logos.SplusObjects;

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        /// <summary>
        /// Waits the given number of hundredths of a second.
        /// </summary>
        public static void Delay( int hundredths ) { Thread.Sleep( hundredths * 10 ); }

        /// <summary>
        /// The 1-based position of the first match of text in s, or 0 when there is none.
        /// </summary>
        public static int Find( string text, string s ) { return s.IndexOf( text, StringComparison.Ordinal ) + 1; }

        /// <summary>
        /// Up to count characters of s from the 1-based start; empty when start is below 1 or past
        /// the end.
        /// </summary>
        public static string Mid( string s, int start, int count )
        {
            if ( start < 1 || start > s.Length )
                return "";
            return s.Substring( start - 1, Math.Min( count, s.Length - start + 1 ) );
        }

        public static void ClearBuffer( BufferInput buffer ) { buffer.Text = ""; }

        /// <summary>
        /// The 1-based index, within its InOutArray, of the input that raised the event.
        /// </summary>
        public static int GetLastModifiedArrayIndex( SignalEventArgs args ) { return (int)( args.Join - args.ArrayFirstJoin + 1 ); }

        public static bool TestForTrue( int value ) { return value != 0; }
        public static int BoolToInt( bool value ) { return value ? 1 : 0; }
        public static string ItoA( int value ) { return value.ToString( CultureInfo.InvariantCulture ); }
    }
}
