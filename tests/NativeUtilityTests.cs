/*
 * Tests the install path lookup and the Tracer and TraceSession calls by pointing the trace at a
 * temporary file, making calls and reading its lines back. Each line starts with a handle token,
 * so the tests take that token from the first line rather than expecting a fixed value.
 */
using System;
using System.IO;
using Xunit;

namespace IBM.Data.Tools.Db2Utilities.Tests {
/// <summary>
/// The install path and the API trace through the native utility library. The trace state is
/// process-wide, so these tests stay in one class, each with a trace file of its own.
/// </summary>
public class NativeUtilityTests : IDisposable {
   readonly string sTraceFile_m = Path.GetTempFileName();

   public void Dispose() {
      // An empty file name turns tracing off, so the next test starts untraced and the file can be
      // deleted.
      Db2Interop.traceSetFileAPI("");
      File.Delete(sTraceFile_m);
   }

   [Fact]
   public void InstallPathComesFromTheClient() {
      string sPath = Path.Combine(Path.GetTempPath(), "sqllib");
      // Both the native lookup and the obsolete GetDb2Path, whose warning 618 is suppressed, are
      // expected to return the DB2PATH value set here.
      Environment.SetEnvironmentVariable("DB2PATH", sPath);

      Assert.Equal(sPath, Db2PathNative.GetInstallPath());
#pragma warning disable 618
      Assert.Equal(sPath, NlsUtilities.GetDb2Path());
#pragma warning restore 618
   }

   [Fact]
   public void TracerWritesEveryCallUnderTheHandleOfItsEntry() {
      Db2Interop.traceSetFileAPI(sTraceFile_m);
      Tracer tracer = new Tracer();
      // The expected ENTRY line writes Component3 as level=3 and joins the class and function
      // names as Connection::Connect.
      tracer.Enter("Connect", Tracer.TraceComponent.Component3, 7, "Connection", 2);
      Assert.True(tracer.IsTracing);

      tracer.Text(1, "opening");
      tracer.Sql(1, "SELECT 1 FROM SYSIBM.SYSDUMMY1");
      tracer.Xml(1, "<a/>");
      // The two bytes are expected as len=2 followed by lowercase hex, 0x0a and 0xff giving
      // "0aff".
      tracer.Data(1, "buffer", new byte[] { 0x0a, 0xff });
      tracer.Error(1, "Connect", -30081);
      // Assert writes a line only when its condition is false; the true case below writes nothing.
      tracer.Assert(false, 1, "Connect");
      tracer.Exit(0, 1);
      // None of these is written.
      tracer.Assert(true, 1, "Connect");
      tracer.Text(1, "");
      // A length of 3 over a two-byte buffer is expected to write nothing, as is the empty text
      // above.
      tracer.Data(1, "buffer", new byte[2], 3);

      string[] lines = File.ReadAllLines(sTraceFile_m);
      string h = lines[0].Split(' ')[0];
      Assert.Equal(new string[] {
            h + " ENTRY Connection::Connect level=3 instance=7 parms=2",
            h + " TEXT uid=1 opening",
            h + " SQL uid=1 SELECT 1 FROM SYSIBM.SYSDUMMY1",
            h + " XML uid=1 <a/>",
            h + " DATA uid=1 buffer len=2 0aff",
            h + " ERROR uid=1 Connect error=-30081",
            h + " ASSERT uid=1 Connect",
            h + " EXIT uid=1 rc=0" }, lines);
      Assert.NotEqual("0", h);
   }

   [Fact]
   public void NothingIsWrittenWhileTracingIsOff() {
      Db2Interop.traceSetFileAPI(sTraceFile_m);
      // Clearing the file name after setting it leaves tracing off, so the file stays at zero
      // bytes.
      Db2Interop.traceSetFileAPI("");
      Tracer tracer = new Tracer();
      tracer.Enter("Connect", Tracer.TraceComponent.Component3, 7, "Connection", 2);
      tracer.Text(1, "opening");
      tracer.Exit(0, 1);

      Assert.False(tracer.IsTracing);
      Assert.Equal(0, new FileInfo(sTraceFile_m).Length);
   }

   [Fact]
   public void TraceSessionsShareTheHandleCachedForTheirFunction() {
      // The GUID suffix gives function names that no other test has used, so no handle is cached
      // for them yet.
      string sOpen = "Open" + Guid.NewGuid().ToString("N"), sClose = "Close" + Guid.NewGuid().ToString("N");
      Db2Interop.traceSetFileAPI(sTraceFile_m);

      new TraceSession(sOpen, Tracer.TraceComponent.Component1, 0, "Session").Exit(0, 1);
      new TraceSession(sOpen, Tracer.TraceComponent.Component1, 0, "Session", 1).Exit(0, 2);
      new TraceSession(sClose, Tracer.TraceComponent.Component1, 0, "Session").Exit(0, 3);

      string[] lines = File.ReadAllLines(sTraceFile_m);
      // Three sessions give six lines, one ENTRY and one EXIT each; the two sessions for sOpen
      // share handle h, while sClose gets a different one.
      Assert.Equal(6, lines.Length);
      string h = lines[0].Split(' ')[0];
      Assert.Equal(h + " EXIT uid=1 rc=0", lines[1]);
      // The second session's extra argument shows up as parms=1.
      Assert.Equal(h + " ENTRY Session::" + sOpen + " level=1 instance=0 parms=1", lines[2]);
      Assert.Equal(h + " EXIT uid=2 rc=0", lines[3]);
      string h2 = lines[4].Split(' ')[0];
      Assert.NotEqual(h, h2);
      Assert.Equal(h2 + " EXIT uid=3 rc=0", lines[5]);
   }
}
}
