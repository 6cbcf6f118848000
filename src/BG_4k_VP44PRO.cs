/*
 * Turns analog values from a control program into text commands for a video matrix, and passes
 * part of the matrix's serial replies back out. LogosSplusInitialize builds every input and
 * output, registers each by its join number, and attaches one change handler per signal. The
 * preset and routing handlers each build a command string from the changed value and send it on
 * TX_MATRIX. The RX_MATRIX handler waits, takes the reply text from the first "Output" onward,
 * sends up to 100 characters of it on TO_SIO, and empties the buffer. The handlers keep no state
 * between events; everything they need comes from the signals.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_BG_4K_VP44PRO
{
    public class UserModuleClass_BG_4K_VP44PRO : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        
        /// <summary>
        /// Has no members. One instance is made in LogosSplusInitialize and handed to NVRAM, so
        /// this module keeps no values in nonvolatile memory.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
            
            
            
        }
        
        
        
        
        
        /// <summary>
        /// Join numbers for the inputs. RX_MATRIX goes into the string input list and the rest go
        /// into the analog input list, each keyed by these numbers, so RX_MATRIX and
        /// CLEAR_PRESET_MODE can both use 0. OUTPUT is the base for four joins, 8 through 11.
        /// </summary>
        const uint RX_MATRIX__AnalogSerialInput__ = 0;
        const uint CLEAR_PRESET_MODE__AnalogSerialInput__ = 1;
        const uint STORE_PRESET_MODE__AnalogSerialInput__ = 2;
        const uint RECALL_PRESET_MODE__AnalogSerialInput__ = 3;
        const uint CLEAR_PRESET_SCENE__AnalogSerialInput__ = 4;
        const uint STORE_PRESET_SCENE__AnalogSerialInput__ = 5;
        const uint RECALL_PRESET_SCENE__AnalogSerialInput__ = 6;
        const uint ALL_OUTPUT__AnalogSerialInput__ = 7;
        const uint OUTPUT__AnalogSerialInput__ = 8;
        /// <summary>
        /// Join numbers in the string output list: commands leave on TX_MATRIX and reply text
        /// leaves on TO_SIO.
        /// </summary>
        const uint TX_MATRIX__AnalogSerialOutput__ = 0;
        const uint TO_SIO__AnalogSerialOutput__ = 1;
        
        /// <summary>
        /// Holds incoming serial text, up to 255 characters, until RX_MATRIX_OnChange clears it.
        /// </summary>
        BufferInput RX_MATRIX;
        AnalogInput CLEAR_PRESET_MODE;
        AnalogInput STORE_PRESET_MODE;
        AnalogInput RECALL_PRESET_MODE;
        AnalogInput CLEAR_PRESET_SCENE;
        AnalogInput STORE_PRESET_SCENE;
        AnalogInput RECALL_PRESET_SCENE;
        AnalogInput ALL_OUTPUT;
        /// <summary>
        /// Indexed from 1 to 4, not from 0. Element n is join 8 + n - 1 and names matrix output n -
        /// 1.
        /// </summary>
        InOutArray<AnalogInput> OUTPUT;
        StringOutput  TX_MATRIX;
        StringOutput  TO_SIO;
        SplusNVRAM _SplusNVRAM = null;
        
        
        /// <summary>
        /// Runs on each serial change of RX_MATRIX. Because Find gives a 1-based position, text
        /// such as "ab Output..." gives POS 4, and Mid returns characters 4 through 103, which go
        /// to TO_SIO.
        /// </summary>
        object RX_MATRIX_OnChange ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                // SERIAL_DATA is a new local on every call, so it holds only what RX_MATRIX holds
                // when it is read after the delays. Nothing carries over between events.
                CrestronString SERIAL_DATA = new CrestronString( CrestronStringEncoding.eEncodingASCII, 65534, this );
                CrestronString MATRIX_OUTPUT = new CrestronString( CrestronStringEncoding.eEncodingASCII, 65534, this );
                ushort POS = 0;
                
                __context__.SourceCodeLine = 171;
                // The two delays give the rest of a reply time to reach RX_MATRIX before it is
                // read. Removing them risks cutting off the report of the outputs.
                Functions.Delay ( 100 ) ; 
                __context__.SourceCodeLine = 172;
                Functions.Delay ( 100 ) ; 
                __context__.SourceCodeLine = 173;
                SERIAL_DATA  .UpdateValue ( SERIAL_DATA + RX_MATRIX  ) ; 
                __context__.SourceCodeLine = 174;
                // The first occurrence of "Output" sets where the forwarded text starts. Anything
                // in front of it is dropped.
                POS = (ushort) ( Functions.Find( "Output" , SERIAL_DATA ) ) ; 
                __context__.SourceCodeLine = 175;
                // At most 100 characters are taken, so a longer report is cut at that length.
                MATRIX_OUTPUT  .UpdateValue ( Functions.Mid ( SERIAL_DATA , POS , 100 )  ) ; 
                __context__.SourceCodeLine = 177;
                TO_SIO  .UpdateValue ( MATRIX_OUTPUT  ) ; 
                __context__.SourceCodeLine = 179;
                // Emptying the buffer means the next event sees only new text. If old text stayed
                // at the front, Find would keep matching the old "Output" first.
                Functions.ClearBuffer ( RX_MATRIX ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
        }
        
    /// <summary>
    /// Formats the value in decimal into a string of at most two characters and sends it, so a
    /// value of 5 sends "#preset mode5 exe=0". The three mode handlers differ only in the exe
    /// digit.
    /// </summary>
    object CLEAR_PRESET_MODE_OnChange ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            CrestronString mode = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2, this );
            
            
            __context__.SourceCodeLine = 191;
            MakeString ( mode , "{0:d}", CLEAR_PRESET_MODE.UshortValue) ; 
            __context__.SourceCodeLine = 192;
            TX_MATRIX  .UpdateValue ( "#preset mode" + mode + " exe=0"  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        }
        
    /// <summary>
    /// Same as the clear handler except that it sends exe=1, so a value of 3 sends "#preset mode3
    /// exe=1".
    /// </summary>
    object STORE_PRESET_MODE_OnChange ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            CrestronString mode = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2, this );
            
            
            __context__.SourceCodeLine = 202;
            MakeString ( mode , "{0:d}", STORE_PRESET_MODE.UshortValue) ; 
            __context__.SourceCodeLine = 203;
            TX_MATRIX  .UpdateValue ( "#preset mode" + mode + " exe=1"  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        }
        
    /// <summary>
    /// Same pattern with exe=2, so a value of 7 sends "#preset mode7 exe=2".
    /// </summary>
    object RECALL_PRESET_MODE_OnChange ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            CrestronString mode = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2, this );
            
            
            __context__.SourceCodeLine = 212;
            MakeString ( mode , "{0:d}", RECALL_PRESET_MODE.UshortValue) ; 
            __context__.SourceCodeLine = 213;
            TX_MATRIX  .UpdateValue ( "#preset mode" + mode + " exe=2"  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        }
        
    /// <summary>
    /// Builds the scene command the same way as the mode handlers, using exe=0, so a value of 4
    /// sends "#preset scene4 exe=0".
    /// </summary>
    object CLEAR_PRESET_SCENE_OnChange ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            CrestronString scene = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2, this );
            
            
            __context__.SourceCodeLine = 222;
            MakeString ( scene , "{0:d}", CLEAR_PRESET_SCENE.UshortValue) ; 
            __context__.SourceCodeLine = 223;
            TX_MATRIX  .UpdateValue ( "#preset scene" + scene + " exe=0"  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        }
        
    /// <summary>
    /// Scene command with exe=1, so a value of 2 sends "#preset scene2 exe=1".
    /// </summary>
    object STORE_PRESET_SCENE_OnChange ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            CrestronString scene = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2, this );
            
            
            __context__.SourceCodeLine = 234;
            MakeString ( scene , "{0:d}", STORE_PRESET_SCENE.UshortValue) ; 
            __context__.SourceCodeLine = 235;
            TX_MATRIX  .UpdateValue ( "#preset scene" + scene + " exe=1"  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        }
        
    /// <summary>
    /// Scene command with exe=2, so a value of 6 sends "#preset scene6 exe=2".
    /// </summary>
    object RECALL_PRESET_SCENE_OnChange ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            CrestronString scene = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2, this );
            
            
            __context__.SourceCodeLine = 246;
            MakeString ( scene , "{0:d}", RECALL_PRESET_SCENE.UshortValue) ; 
            __context__.SourceCodeLine = 247;
            TX_MATRIX  .UpdateValue ( "#preset scene" + scene + " exe=2"  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        }
        
    /// <summary>
    /// Shared by all four OUTPUT elements. The changed element's index names the output and its
    /// value names the source, and both go into one "#video_d" command.
    /// </summary>
    object OUTPUT_OnChange ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            ushort CHANGE_OUT = 0;
            CrestronString SOURCE = new CrestronString( CrestronStringEncoding.eEncodingASCII, 1, this );
            CrestronString OUT = new CrestronString( CrestronStringEncoding.eEncodingASCII, 1, this );
            
            
            __context__.SourceCodeLine = 257;
            // Gives the 1-based element that fired this event, from 1 to 4.
            CHANGE_OUT = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
            __context__.SourceCodeLine = 258;
            // Both branches give index minus one: element 1 gives "0", element 2 gives "1", and so
            // on up to element 4, which gives "3".
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (CHANGE_OUT == 1))  ) ) 
                {
                __context__.SourceCodeLine = 258;
                OUT  .UpdateValue ( "0"  ) ; 
                }
            
            else 
                {
                __context__.SourceCodeLine = 259;
                OUT  .UpdateValue ( Functions.ItoA ( CHANGE_OUT - 1 )  ) ; 
                }
            
            __context__.SourceCodeLine = 260;
            // Only 0 passes this test, which puts "0" in front of the value's text.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( (OUTPUT[ CHANGE_OUT ] .UshortValue < 1) ))  ) ) 
                {
                __context__.SourceCodeLine = 260;
                SOURCE  .UpdateValue ( "0" + Functions.ItoA ( OUTPUT[ CHANGE_OUT ]  .UshortValue )  ) ; 
                }
            
            else 
                {
                __context__.SourceCodeLine = 261;
                // A value of 9 is sent as source 0. Any other value of 1 or more is sent as its
                // decimal text.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (OUTPUT[ CHANGE_OUT ]  .UshortValue == 9))  ) ) 
                    {
                    __context__.SourceCodeLine = 261;
                    SOURCE  .UpdateValue ( "0"  ) ; 
                    }
                
                else 
                    {
                    __context__.SourceCodeLine = 262;
                    SOURCE  .UpdateValue ( Functions.ItoA ( OUTPUT[ CHANGE_OUT ]  .UshortValue )  ) ; 
                    }
                
                }
            
            __context__.SourceCodeLine = 263;
            // Writes the finished command straight onto TX_MATRIX. For example, element 3 set to 2
            // sends "#video_d out2 source=2", and element 2 set to 9 sends "#video_d out1
            // source=0".
            MakeString ( TX_MATRIX , "#video_d out{0} source={1}", OUT , SOURCE ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        }
        
    /// <summary>
    /// Sends one command to the fixed out255 target instead of a single output, so a value of 4
    /// sends "#video_d out255 matrix=4". SOURCE holds one character.
    /// </summary>
    object ALL_OUTPUT_OnChange ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            CrestronString SOURCE = new CrestronString( CrestronStringEncoding.eEncodingASCII, 1, this );
            
            
            __context__.SourceCodeLine = 272;
            MakeString ( SOURCE , "{0:d}", ALL_OUTPUT.UshortValue) ; 
            __context__.SourceCodeLine = 273;
            TX_MATRIX  .UpdateValue ( "#video_d out255 matrix=" + SOURCE  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        }
        
        
    /// <summary>
    /// Every signal is created and added to its list before any handler is attached, so each
    /// handler is registered on an object that already exists. The NVRAM structure is attached
    /// last.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        
        CLEAR_PRESET_MODE = new AnalogInput( CLEAR_PRESET_MODE__AnalogSerialInput__, this );
        m_AnalogInputList.Add( CLEAR_PRESET_MODE__AnalogSerialInput__, CLEAR_PRESET_MODE );
        
        STORE_PRESET_MODE = new AnalogInput( STORE_PRESET_MODE__AnalogSerialInput__, this );
        m_AnalogInputList.Add( STORE_PRESET_MODE__AnalogSerialInput__, STORE_PRESET_MODE );
        
        RECALL_PRESET_MODE = new AnalogInput( RECALL_PRESET_MODE__AnalogSerialInput__, this );
        m_AnalogInputList.Add( RECALL_PRESET_MODE__AnalogSerialInput__, RECALL_PRESET_MODE );
        
        CLEAR_PRESET_SCENE = new AnalogInput( CLEAR_PRESET_SCENE__AnalogSerialInput__, this );
        m_AnalogInputList.Add( CLEAR_PRESET_SCENE__AnalogSerialInput__, CLEAR_PRESET_SCENE );
        
        STORE_PRESET_SCENE = new AnalogInput( STORE_PRESET_SCENE__AnalogSerialInput__, this );
        m_AnalogInputList.Add( STORE_PRESET_SCENE__AnalogSerialInput__, STORE_PRESET_SCENE );
        
        RECALL_PRESET_SCENE = new AnalogInput( RECALL_PRESET_SCENE__AnalogSerialInput__, this );
        m_AnalogInputList.Add( RECALL_PRESET_SCENE__AnalogSerialInput__, RECALL_PRESET_SCENE );
        
        ALL_OUTPUT = new AnalogInput( ALL_OUTPUT__AnalogSerialInput__, this );
        m_AnalogInputList.Add( ALL_OUTPUT__AnalogSerialInput__, ALL_OUTPUT );
        
        // The array is sized 4, and the loop fills indices 1 to 4, so index 0 is never assigned
        // here.
        OUTPUT = new InOutArray<AnalogInput>( 4, this );
        for( uint i = 0; i < 4; i++ )
        {
            // The second join argument passes the array's base join to each element alongside its
            // own join, 8 plus i.
            OUTPUT[i+1] = new AnalogInput( OUTPUT__AnalogSerialInput__ + i, OUTPUT__AnalogSerialInput__, this );
            m_AnalogInputList.Add( OUTPUT__AnalogSerialInput__ + i, OUTPUT[i+1] );
        }
        
        TX_MATRIX = new StringOutput( TX_MATRIX__AnalogSerialOutput__, this );
        m_StringOutputList.Add( TX_MATRIX__AnalogSerialOutput__, TX_MATRIX );
        
        TO_SIO = new StringOutput( TO_SIO__AnalogSerialOutput__, this );
        m_StringOutputList.Add( TO_SIO__AnalogSerialOutput__, TO_SIO );
        
        // The 255 here sets how much reply text RX_MATRIX can hold between clears.
        RX_MATRIX = new BufferInput( RX_MATRIX__AnalogSerialInput__, 255, this );
        m_StringInputList.Add( RX_MATRIX__AnalogSerialInput__, RX_MATRIX );
        
        // Each wrapper ties one signal's change event to its handler. RX_MATRIX listens for serial
        // changes, and the other inputs listen for analog changes.
        RX_MATRIX.OnSerialChange.Add( new InputChangeHandlerWrapper( RX_MATRIX_OnChange, false ) );
        CLEAR_PRESET_MODE.OnAnalogChange.Add( new InputChangeHandlerWrapper( CLEAR_PRESET_MODE_OnChange, false ) );
        STORE_PRESET_MODE.OnAnalogChange.Add( new InputChangeHandlerWrapper( STORE_PRESET_MODE_OnChange, false ) );
        RECALL_PRESET_MODE.OnAnalogChange.Add( new InputChangeHandlerWrapper( RECALL_PRESET_MODE_OnChange, false ) );
        CLEAR_PRESET_SCENE.OnAnalogChange.Add( new InputChangeHandlerWrapper( CLEAR_PRESET_SCENE_OnChange, false ) );
        STORE_PRESET_SCENE.OnAnalogChange.Add( new InputChangeHandlerWrapper( STORE_PRESET_SCENE_OnChange, false ) );
        RECALL_PRESET_SCENE.OnAnalogChange.Add( new InputChangeHandlerWrapper( RECALL_PRESET_SCENE_OnChange, false ) );
        // The same handler goes on all four elements, and OUTPUT_OnChange works out which element
        // fired from the event.
        for( uint i = 0; i < 4; i++ )
            OUTPUT[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( OUTPUT_OnChange, false ) );
            
        ALL_OUTPUT.OnAnalogChange.Add( new InputChangeHandlerWrapper( ALL_OUTPUT_OnChange, false ) );
        
        // Builds the structure's attribute list before it is assigned to the NVRAM property.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    /// <summary>
    /// Left empty; this module does all its setup in LogosSplusInitialize.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    /// <summary>
    /// Only passes the instance name, reference and encoding to the base. Signals are created
    /// later, in LogosSplusInitialize.
    /// </summary>
    public UserModuleClass_BG_4K_VP44PRO ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, giving an integer result instead of a bool.
    /// </summary>
    public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
    
    
    /// <summary>
    /// Wraps CEvent so that Reset, Set and Wait give 1 for true and 0 for false instead of a bool.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() {}
        public void Close() { base.Close(); }
        public int Reset() { return base.Reset() ? 1 : 0; }
        public int Set() { return base.Set() ? 1 : 0; }
        public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
   }
    /// <summary>
    /// Wraps CMutex the same way, so WaitForMutex gives 1 or 0 instead of a bool.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
   }
 }
}
