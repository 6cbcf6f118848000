// Plays the control processor's part: creates the module, sets its inputs from lines typed as
// "JOIN VALUE" and prints every value an output is set to as "JOIN: TEXT".
using System;
using System.Collections.Generic;
using Crestron.Logos.SplusObjects;
using UserModule_BG_4K_VP44PRO;

UserModuleClass_BG_4K_VP44PRO module = new UserModuleClass_BG_4K_VP44PRO( "VP44PRO", "1", CrestronStringEncoding.eEncodingASCII );
module.LogosSplusInitialize();
module.LogosSimplSharpInitialize();

foreach ( KeyValuePair<uint, StringOutput> output in module.m_StringOutputList )
{
    uint join = output.Key;
    output.Value.OnUpdate += text => Console.WriteLine( join + ": " + text );
}

string line;
while ( ( line = Console.ReadLine() ) != null )
{
    string[] parts = line.Split( ' ', 2 );
    string value = parts.Length > 1 ? parts[1] : "";
    uint join;
    ushort number;
    bool isJoin = uint.TryParse( parts[0], out join );
    if ( isJoin && module.m_StringInputList.TryGetValue( join, out BufferInput buffer ) )
        buffer.Append( value );
    else if ( !isJoin || !module.m_AnalogInputList.TryGetValue( join, out AnalogInput input ) )
        Console.Error.WriteLine( "no input holds join " + parts[0] );
    else if ( !ushort.TryParse( value, out number ) )
        Console.Error.WriteLine( "input " + join + " takes a number from 0 to 65535, not '" + value + "'" );
    else
        input.UpdateValue( number );
}
