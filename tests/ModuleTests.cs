/*
 * Each test drives the module only through its join lists: it sets analog inputs or appends to the
 * serial buffer input, then compares the strings gathered from the two string outputs. The
 * constructor runs again for every test, so each test starts with a fresh module and empty lists.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Crestron.Logos.SplusObjects;
using UserModule_BG_4K_VP44PRO;
using Xunit;

/// <summary>
/// Creates the module as the processor does and drives it only through its joins.
/// </summary>
public class ModuleTests
{
    readonly UserModuleClass_BG_4K_VP44PRO module = new UserModuleClass_BG_4K_VP44PRO( "VP44PRO", "1", CrestronStringEncoding.eEncodingASCII );
    /// <summary>
    /// These lists collect, in order, every value that string outputs 0 and 1 are set to.
    /// </summary>
    readonly List<string> TX_MATRIX = new List<string>();
    readonly List<string> TO_SIO = new List<string>();

    public ModuleTests()
    {
        // The join lists start empty, so initialization has to run before outputs 0 and 1 are
        // looked up.
        module.LogosSplusInitialize();
        module.m_StringOutputList[0].OnUpdate += TX_MATRIX.Add;
        module.m_StringOutputList[1].OnUpdate += TO_SIO.Add;
    }

    void Set( uint join, ushort value ) { module.m_AnalogInputList[join].UpdateValue( value ); }

    /// <summary>
    /// Append cuts the buffer to its capacity, then runs the handlers on this thread.
    /// </summary>
    void Reply( string text ) { module.m_StringInputList[0].Append( text ); }

    [Fact]
    public void RoutesOneSourceToOneOutput()
    {
        Set( 8, 2 );
        Set( 11, 3 );
        Assert.Equal( new[] { "#video_d out0 source=2", "#video_d out3 source=3" }, TX_MATRIX );
    }

    [Fact]
    public void RoutesOneSourceToAllOutputs()
    {
        Set( 7, 4 );
        Assert.Equal( new[] { "#video_d out255 matrix=4" }, TX_MATRIX );
    }

    [Fact]
    public void ClearsStoresAndRecallsModePresets()
    {
        Set( 1, 3 );
        Set( 2, 3 );
        Set( 3, 3 );
        Assert.Equal( new[] { "#preset mode3 exe=0", "#preset mode3 exe=1", "#preset mode3 exe=2" }, TX_MATRIX );
    }

    [Fact]
    public void ClearsStoresAndRecallsScenePresets()
    {
        Set( 4, 5 );
        Set( 5, 5 );
        Set( 6, 5 );
        Assert.Equal( new[] { "#preset scene5 exe=0", "#preset scene5 exe=1", "#preset scene5 exe=2" }, TX_MATRIX );
    }

    [Fact]
    public void ReportsTheOutputsFromAReply()
    {
        Reply( "OK\r\nOutput 1: In 2" );
        Assert.Equal( new[] { "Output 1: In 2" }, TO_SIO );
        // The rest of a reply arrives while the module waits on its first piece.
        Task rest = Task.Run( () => { Thread.Sleep( 1000 ); Reply( "put 2: In 3" ); } );
        Reply( "OK\r\nOut" );
        // Waiting here makes sure the second piece has arrived and been reported before TO_SIO[1]
        // is read.
        rest.Wait();
        Assert.Equal( "Output 2: In 3", TO_SIO[1] );
    }

    [Fact]
    public void HelpersGiveOneAndZeroFromRealWaits()
    {
        UserModuleClass_BG_4K_VP44PRO.__CEvent__ signal = new UserModuleClass_BG_4K_VP44PRO.__CEvent__();
        Assert.Equal( 0, signal.Wait( 10 ) );
        signal.Set();
        Assert.Equal( 1, signal.Wait( 1000 ) );
        UserModuleClass_BG_4K_VP44PRO.__CMutex__ mutex = new UserModuleClass_BG_4K_VP44PRO.__CMutex__();
        Assert.Equal( 1, mutex.WaitForMutex() );
        mutex.ReleaseMutex();
    }

    [Fact]
    public void SendsSourcesZeroAndNineAsZero()
    {
        Set( 8, 0 );
        Set( 9, 9 );
        // Join 8 gives out0 and join 9 gives out1, so the output number is the join minus 8, the
        // same as join 11 giving out3.
        Assert.Equal( new[] { "#video_d out0 source=0", "#video_d out1 source=0" }, TX_MATRIX );
    }

    [Fact]
    public void ReportsEachReplyOnItsOwnUpToOneHundredCharacters()
    {
        Reply( "no report" );
        Reply( "x Output " + new string( 'a', 200 ) );
        Reply( "Output 2: In 1" );
        // "Output " is 7 characters, and 93 more make a 100-character report; the reply without a
        // report is expected to give an empty string.
        Assert.Equal( new[] { "", "Output " + new string( 'a', 93 ), "Output 2: In 1" }, TO_SIO );
    }
}
