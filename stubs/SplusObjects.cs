// A plain stand-in for the control processor's runtime, written from what the module calls. It is
// not the processor's runtime: it lets the module build and run on this machine. Where the
// processor's own side is needed, it gives the fewest members that let a program play that part:
// the three join lists, AnalogInput.UpdateValue, BufferInput.Append and StringOutput.OnUpdate.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding
    {
        eEncodingASCII
    }

    public abstract class SplusObject
    {
        /// <summary>
        /// The inputs and outputs by join number, as the module registers them.
        /// </summary>
        public Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        public Dictionary<uint, BufferInput> m_StringInputList = new Dictionary<uint, BufferInput>();
        public Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        public SplusStructureBase NVRAM;

        public SplusObject( string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType ) {}

        public abstract void LogosSplusInitialize();
        public abstract void LogosSimplSharpInitialize();

        protected SplusExecutionContext SplusThreadStartCode( SignalEventArgs args ) { return new SplusExecutionContext(); }

        /// <summary>
        /// Writes the exception to standard error; the module goes on.
        /// </summary>
        protected void ObjectCatchHandler( Exception e ) { Console.Error.WriteLine( e ); }

        protected void ObjectFinallyHandler( SignalEventArgs args ) {}

        protected void MakeString( CrestronString target, string format, params object[] args )
        {
            target.UpdateValue( string.Format( CultureInfo.InvariantCulture, format, args ) );
        }

        protected void MakeString( StringOutput target, string format, params object[] args )
        {
            target.UpdateValue( string.Format( CultureInfo.InvariantCulture, format, args ) );
        }
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine;
    }

    /// <summary>
    /// Tells a handler which input raised the event.
    /// </summary>
    public class SignalEventArgs : EventArgs
    {
        internal readonly uint Join;
        internal readonly uint ArrayFirstJoin;

        internal SignalEventArgs( uint join, uint arrayFirstJoin )
        {
            Join = join;
            ArrayFirstJoin = arrayFirstJoin;
        }
    }

    public class InputChangeHandlerWrapper
    {
        internal readonly Func<object, object> Handler;

        // The module always passes false for the flag; the stand-in runs every handler on the
        // caller's thread.
        public InputChangeHandlerWrapper( Func<object, object> handler, bool flag ) { Handler = handler; }
    }

    public class AnalogInput
    {
        readonly uint join;
        readonly uint arrayFirstJoin;
        public List<InputChangeHandlerWrapper> OnAnalogChange = new List<InputChangeHandlerWrapper>();
        public ushort UshortValue { get; private set; }

        public AnalogInput( uint join, SplusObject owner ) : this( join, join, owner ) {}

        public AnalogInput( uint join, uint arrayFirstJoin, SplusObject owner )
        {
            this.join = join;
            this.arrayFirstJoin = arrayFirstJoin;
        }

        /// <summary>
        /// The host's side: sets the input and runs each handler in order, on every set.
        /// </summary>
        public void UpdateValue( ushort value )
        {
            UshortValue = value;
            foreach ( InputChangeHandlerWrapper wrapper in OnAnalogChange )
                wrapper.Handler( new SignalEventArgs( join, arrayFirstJoin ) );
        }
    }

    /// <summary>
    /// A serial input that keeps at most its capacity of characters until it is cleared.
    /// </summary>
    public class BufferInput
    {
        readonly uint join;
        readonly int capacity;
        internal string Text = "";
        public List<InputChangeHandlerWrapper> OnSerialChange = new List<InputChangeHandlerWrapper>();

        public BufferInput( uint join, int capacity, SplusObject owner )
        {
            this.join = join;
            this.capacity = capacity;
        }

        /// <summary>
        /// The host's side: appends text, as far as it fits, and runs each handler in order.
        /// </summary>
        public void Append( string text )
        {
            Text = CrestronString.Cut( Text + text, capacity );
            foreach ( InputChangeHandlerWrapper wrapper in OnSerialChange )
                wrapper.Handler( new SignalEventArgs( join, join ) );
        }
    }

    /// <summary>
    /// A string that holds at most its capacity of characters; a longer value is cut to it.
    /// </summary>
    public class CrestronString
    {
        readonly int capacity;
        string text = "";

        public CrestronString( CrestronStringEncoding encoding, int capacity, SplusObject owner ) { this.capacity = capacity; }

        public void UpdateValue( string value ) { text = Cut( value, capacity ); }

        public override string ToString() { return text; }

        public static implicit operator string( CrestronString s ) { return s.text; }

        public static string operator +( CrestronString s, BufferInput buffer ) { return s.text + buffer.Text; }

        internal static string Cut( string value, int capacity ) { return value.Length > capacity ? value.Substring( 0, capacity ) : value; }
    }

    public class StringOutput
    {
        /// <summary>
        /// The host's side: raised with every value the output is set to, in order.
        /// </summary>
        public event Action<string> OnUpdate;

        public StringOutput( uint join, SplusObject owner ) {}

        public void UpdateValue( string value ) { OnUpdate?.Invoke( value ); }
    }

    /// <summary>
    /// An array of inputs or outputs, indexed from 1.
    /// </summary>
    public class InOutArray<T>
    {
        readonly T[] items;

        public InOutArray( int count, SplusObject owner ) { items = new T[count]; }

        public T this[uint index]
        {
            get { return items[index - 1]; }
            set { items[index - 1] = value; }
        }
    }

    [AttributeUsage( AttributeTargets.Class )]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute( int id, bool first, bool second ) {}
    }

    public class SplusStructureBase
    {
        public SplusStructureBase( SplusObject caller ) {}

        public void PopulateCustomAttributeList( bool value ) {}
    }

    public class SocketInfo
    {
        public bool ResolveHostName;

        public SocketInfo( int id, SplusObject owner ) {}
    }

    public static class InitialParametersClass
    {
        public static bool ResolveHostName;
    }
}
