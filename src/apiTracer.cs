/*
 * Tracer and TraceSession wrap the native trace entry points in Db2Interop, checking the trace-on
 * flag and holding a trace handle that every write method needs. A Tracer gets its handle only
 * when Enter is called, so Enter must come before Exit, Error, Sql and the other writes. A
 * TraceSession gets its handle in its constructor. It caches the handle from the first
 * traceEntryAPI call for each function name in a static dictionary, under a lock, and passes that
 * cached handle into later entries for the same name. Every write method returns without a native
 * call while the handle is zero or its text or data argument is rejected.
 */
using System.Collections.Generic;



namespace IBM.Data.Tools.Db2Utilities
{
/// <summary>
/// API Tracer Class
/// </summary>
public class Tracer {
   // fields

   public enum TraceComponent { Component0 = 0, Component1 = 1, Component2 = 2, Component3 = 3, Component4 = 4, Component5 = 5, Component6 = 6, Component7 = 7, Component8 = 8, Component9 = 9, Component10 = 10 };

   /// <summary>
   /// Static, so it is shared by all Tracer instances; each constructor overwrites it, which
   /// changes what Enter does on every existing instance.
   /// </summary>
   private static bool s_bTraceInit;


   /// <summary>
   /// Zero means no handle; every method except Enter returns early while it is zero.
   /// </summary>
   private int iTempTraceFileHandle_m;
   /// <summary>
   /// Starts as the trace-on flag, then after each Enter shows whether a nonzero handle is held.
   /// </summary>
   public bool IsTracing;

   /// <summary>
   /// Constructor
   /// </summary>
   public Tracer() {
      // The native call returns nonzero when tracing is enabled.
      s_bTraceInit = (Db2Interop.traceGetTraceOn() == 0 ? false : true);
      iTempTraceFileHandle_m = 0;

      IsTracing = s_bTraceInit;
   }

   // Method: Enter
   public void Enter(string sfuncName_p, TraceComponent eTraceLevel, int iclassInstance,
         string sClassName, int ui32NumParms) {

      if (s_bTraceInit) {
         // The current handle is passed in and replaced by the returned one, so repeated Enter
         // calls chain through this field.
         iTempTraceFileHandle_m = Db2Interop.traceEntryAPI(iTempTraceFileHandle_m,
                  sfuncName_p, (int) eTraceLevel, iclassInstance,
                  sClassName, ui32NumParms);
      }

      // Runs even when tracing is off; the handle then keeps its earlier value, which is zero
      // unless a previous Enter set it.
      IsTracing = (iTempTraceFileHandle_m == 0) ? false : true;
   }

   // Method: Exit
   public void Exit( int rc, int iFunctionUid) {
      if (iTempTraceFileHandle_m == 0) { return; }

      Db2Interop.traceExitAPI(iTempTraceFileHandle_m, iFunctionUid, rc);
   }

   // Method: Error
   public void Error( int iFuncUid, string sfuncName_p, int iError) {
      // A null or empty function name makes Error write nothing.
      if (sfuncName_p == null || sfuncName_p.Length == 0) { return; }

      if (iTempTraceFileHandle_m == 0) { return; }

      Db2Interop.traceErrorAPI(iTempTraceFileHandle_m, iFuncUid, sfuncName_p, iError, 0);
   }


   // Method: Assert
   public void Assert( bool bAssert, int iFuncUid, string sfuncName_p) {
      if (sfuncName_p == null || sfuncName_p.Length == 0) { return; }

      if (iTempTraceFileHandle_m == 0) { return; }

      // Only a false condition reaches the native assert call.
      if (bAssert) { return; }

      Db2Interop.traceAssertAPI(iTempTraceFileHandle_m, iFuncUid, sfuncName_p, 0);
   }

   // Method: Sql
   public void Sql(int iFuncUid, string sText) {
      if (sText == null || sText.Length == 0) { return; }

      if (iTempTraceFileHandle_m == 0) { return; }

      Db2Interop.traceSQLAPI(iTempTraceFileHandle_m, iFuncUid, sText, 0);
   }

   // Method: Xml
   public void Xml( int iFuncUid, string sText) {
      if (sText == null || sText.Length == 0) { return; }

      if (iTempTraceFileHandle_m == 0) { return; }

      Db2Interop.traceXMLAPI(iTempTraceFileHandle_m, iFuncUid, sText, 0);
   }

   // Method: Text
   public void Text(int iFuncUid, string sText)
   {
      if (sText == null || sText.Length == 0) { return; }

      if (iTempTraceFileHandle_m == 0) { return; }

      Db2Interop.traceTextAPI(iTempTraceFileHandle_m, iFuncUid, sText, 0);
   }

   // Method: Data
   public void Data( int iFuncUid, string sText,
            byte[] ucData_p, int ui32DataLength) 
   {
      // Unlike the other write methods, an empty sText is accepted here; only null is rejected.
      if (sText == null) { return; }

      if (ucData_p == null || ucData_p.Length == 0) { return; }

      // A zero count, or one larger than the array, is dropped; for example 10 with an 8-byte
      // array returns here.
      if (ui32DataLength == 0 || ui32DataLength > ucData_p.Length) { return; }

      if (iTempTraceFileHandle_m == 0) { return; }

      Db2Interop.traceDataAPI(iTempTraceFileHandle_m, iFuncUid, sText,
               ucData_p, ui32DataLength, 0);
   }

   public void Data(int iFuncUid, string sText, byte[] ucData_p) {
      // A null array maps to a length of 0, which the four-argument overload then rejects.
      Data(iFuncUid, sText, ucData_p, ucData_p == null ? 0 : ucData_p.Length);
   }
}

/// <summary>
/// API Tracer that caches trace handles per function name
/// </summary>
public struct TraceSession
{
   /// <summary>
   /// Static and shared by all sessions; each Init rewrites it from the native flag.
   /// </summary>
   static bool s_bTraceInit;
   
   int m_iTempTraceFileHandle;

   /// <summary>
   /// Maps a function name to the handle from the first traceEntryAPI call for that name; all
   /// sessions share it.
   /// </summary>
   static Dictionary<string, int> mapJavaIndexInTo_TargetFileHandle = new Dictionary<string, int>();

   public TraceSession(string sFuncName, Tracer.TraceComponent eTraceLevel, int iclassInstance,
         string sClassName)
   {
      // A struct constructor must assign every instance field before it can call the instance
      // method Init.
      m_iTempTraceFileHandle = 0;
      
      Init(sFuncName, eTraceLevel, iclassInstance, sClassName, 0);
   }

   public TraceSession(string sFuncName, Tracer.TraceComponent eTraceLevel, int iclassInstance,
         string sClassName, int ui32NumParms)
   {
      m_iTempTraceFileHandle = 0;
      
      Init(sFuncName, eTraceLevel, iclassInstance, sClassName, ui32NumParms);
   }

   void Init(string sFunctNm, Tracer.TraceComponent eTL, int iClssInst, string sClssNm, int ui32NumParms) {
      s_bTraceInit = (Db2Interop.traceGetTraceOn() == 0 ? false : true);

      // With tracing off the handle stays zero, so every later method on this session does
      // nothing.
      if (!s_bTraceInit) {
         return;
      }

      // look up the cached handle for this function, remember a new one
      lock (mapJavaIndexInTo_TargetFileHandle) {
         // On a miss TryGetValue sets the handle to 0, so the first entry for a name passes 0 to
         // traceEntryAPI.
         bool bNotFound = !mapJavaIndexInTo_TargetFileHandle.TryGetValue(sFunctNm, out m_iTempTraceFileHandle);

         m_iTempTraceFileHandle = Db2Interop.traceEntryAPI(m_iTempTraceFileHandle,
                        sFunctNm, (int) eTL, iClssInst,
                        sClssNm, ui32NumParms);

         // Only the first result is cached; later results are used by this session but not stored,
         // and a first result of 0 is cached as 0.
         if (bNotFound) {
            mapJavaIndexInTo_TargetFileHandle[sFunctNm] = m_iTempTraceFileHandle;
         }
      }
   }

   public void Exit(int rc, int iFunctionUid) {
      if (m_iTempTraceFileHandle == 0) { return; }

      Db2Interop.traceExitAPI(m_iTempTraceFileHandle, iFunctionUid, rc);
   }

   public void Error(int iFuncUid, string sfuncName_p, int iError) {
      if (sfuncName_p == null || sfuncName_p.Length == 0) { return; }

      if (m_iTempTraceFileHandle == 0) { return; }

      Db2Interop.traceErrorAPI(m_iTempTraceFileHandle, iFuncUid, sfuncName_p, iError, 0);
   }

   public void Assert(bool bAssert, int iFuncUid, string sfuncName_p) {
      if (sfuncName_p == null || sfuncName_p.Length == 0) { return; }

      if (m_iTempTraceFileHandle == 0) { return; }

      if (bAssert) { return; }

      Db2Interop.traceAssertAPI(m_iTempTraceFileHandle, iFuncUid, sfuncName_p, 0);
   }

   public void Sql(int iFuncUid, string sText) {
      if (sText == null || sText.Length == 0) { return; }

      if (m_iTempTraceFileHandle == 0) { return; }

      Db2Interop.traceSQLAPI(m_iTempTraceFileHandle, iFuncUid, sText, 0);
   }

   public void Xml(int iFuncUid, string sText) {
      if (sText == null || sText.Length == 0) { return; }

      if (m_iTempTraceFileHandle == 0) { return; }

      Db2Interop.traceXMLAPI(m_iTempTraceFileHandle, iFuncUid, sText, 0);
   }

   public void Text(int iFuncUid, string sText) {
      if (sText == null || sText.Length == 0) { return; }

      if (m_iTempTraceFileHandle == 0) { return; }

      Db2Interop.traceTextAPI(m_iTempTraceFileHandle, iFuncUid, sText, 0);
   }

   public void Data(int iFuncUid, string sText, byte[] ucData_p, int ui32DataLength) {
      if (sText == null) { return; }

      if (ucData_p == null || ucData_p.Length == 0) { return; }

      // Same bounds as the Tracer version: a zero count or one larger than the array returns here.
      if (ui32DataLength == 0 || ui32DataLength > ucData_p.Length) { return; }

      if (m_iTempTraceFileHandle == 0) { return; }

      Db2Interop.traceDataAPI(m_iTempTraceFileHandle, iFuncUid, sText,
               ucData_p, ui32DataLength, 0);
   }

   public void Data(int iFuncUid, string sText, byte[] ucData_p) {
      // A null or empty array returns before delegating, so the count passed on is always the
      // array's full length.
      if (ucData_p == null || ucData_p.Length == 0) { return; }

      if (sText == null) { return; }

      Data(iFuncUid, sText, ucData_p, ucData_p.Length);
   }
}
}
