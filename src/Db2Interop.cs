using System;

using System.Runtime.InteropServices;

using IBM.Data.Tools.db2vstrt;
using System.Runtime.CompilerServices;

namespace IBM.Data.Tools.Db2Utilities {
/// <summary>
/// Thin managed front for the native trace library and the development-environment helper service.
/// The trace entry points take a handle that is 0 when no trace is open, and the Tracer and
/// TraceSession wrappers skip every call once it is 0.
/// </summary>
public class Db2Interop {

   ///////////////////////////////////////////////////////////////////////////
   // Function traceGetTraceOn
   // 
   // trace on
   //
   // Returns 1 if enabled, 0 if not
   ///////////////////////////////////////////////////////////////////////////
   [DllImport("db2vutil91.dll", CharSet = CharSet.Ansi)]
   public static extern int traceGetTraceOn();
      
   ///////////////////////////////////////////////////////////////////////////
   // Function traceSetFileAPI
   // 
   // trace set file api
   //
   // Returns void
   ///////////////////////////////////////////////////////////////////////////
   [DllImport("db2vutil91.dll", CharSet = CharSet.Ansi)]
   public static extern void traceSetFileAPI(string sfileName_p);

   ///////////////////////////////////////////////////////////////////////////
   // Function traceEntryAPI
   // 
   // trace entry api
   //
   // Returns handle of the trace in which API results are sent to
   ///////////////////////////////////////////////////////////////////////////
   [DllImport("db2vutil91.dll", CharSet = CharSet.Ansi)]
   public static extern int traceEntryAPI(int iTempTraceFileHandle_m, string sfuncName_p,
         int eTraceLevel, int iclassInstance, string sClassName, int ui32NumParms);

   ///////////////////////////////////////////////////////////////////////////
   // Function traceExitAPI
   // 
   // trace exit api
   //
   // Returns void
   ///////////////////////////////////////////////////////////////////////////
   [DllImport("db2vutil91.dll", CharSet = CharSet.Ansi)]
   public static extern void traceExitAPI(int iTempTraceFileHandle_m, int iFunctionUid, int rc);

   ///////////////////////////////////////////////////////////////////////////
   // Function traceErrorAPI
   // 
   // trace error api
   //
   // Returns void
   ///////////////////////////////////////////////////////////////////////////
   [DllImport("db2vutil91.dll")]
   public static extern void traceErrorAPI(int iTempTraceFileHandle_m, int iFuncUid, 
            string sfuncName_p, int iError, int iSTD_WRAP_unused);

   ///////////////////////////////////////////////////////////////////////////
   // Function traceAssertAPI
   // 
   // trace assert api
   //
   // Returns void
   ///////////////////////////////////////////////////////////////////////////
   [DllImport("db2vutil91.dll", CharSet = CharSet.Ansi)]
   public static extern void traceAssertAPI(int iTempTraceFileHandle_m, int iFuncUid,
            string sfuncName_p, int iSTD_WRAP_unused);

   ///////////////////////////////////////////////////////////////////////////
   // Function traceSQLAPI
   // 
   // trace SQLAPI for NON-perf level APIs
   //         
   // Returns void
   ///////////////////////////////////////////////////////////////////////////
   [DllImport("db2vutil91.dll")]
   public static extern void traceSQLAPI(int iTempTraceFileHandle_m, int iFuncUid,
            string sText, int iSTD_WRAP_unused);

   ///////////////////////////////////////////////////////////////////////////
   // Function traceXMLAPI
   // 
   // trace XMLAPI for NON-perf level APIs
   //         
   // Returns void
   ///////////////////////////////////////////////////////////////////////////
   [DllImport("db2vutil91.dll", CharSet = CharSet.Ansi)]
   public static extern void traceXMLAPI(int iTempTraceFileHandle_m, int iFuncUid, 
         string sText, int iSTD_WRAP_unused);

   ///////////////////////////////////////////////////////////////////////////
   // Function traceTextAPI
   // 
   // trace TEXTAPI for NON-perf level APIs
   //         
   // Returns void
   ///////////////////////////////////////////////////////////////////////////
   [DllImport("db2vutil91.dll", CharSet = CharSet.Ansi)]
   public static extern void traceTextAPI(int iTempTraceFileHandle_m, int iFuncUid,
            string sText, int iSTD_WRAP_unused);

   ///////////////////////////////////////////////////////////////////////////
   // Function traceDataAPI
   // 
   // trace traceDataAPI for NON-perf level APIs
   //         
   // Returns void
   ///////////////////////////////////////////////////////////////////////////
   [DllImport("db2vutil91.dll", CharSet = CharSet.Ansi)]
   public static extern void traceDataAPI(int iTempTraceFileHandle_m, int iFuncUid,
         string sText, byte[] ucData_p, int ui32DataLength, int iSTD_WRAP_unused);

   /// <summary>
   /// Passes the project XML to the helper service; known COM errors count as success
   /// </summary>
   /// <param name="sProjName_p"></param>
   /// <param name="sUDPCode_p"></param>
   /// <param name="rc_p"></param>
   /// <param name="sDescription_p"></param>
   public static void ProcessProjectXml( string sProjName_p, string sUDPCode_p, 
         out int rc_p, out string sDescription_p)
   {
      try
      {
         // A new accessor is created on each call, and the shared helper is fetched through it. No
         // object is kept between calls.
         VSIPHelperAccessor objVSIPHelper = new VSIPHelperAccessorClass();

         VSIPHelper vsip_h =  objVSIPHelper.GetGlobalVSIPHelper();
         
         vsip_h.ProcessDB2ProjectXML(sProjName_p, sUDPCode_p, out rc_p, out sDescription_p);

      } catch (System.Runtime.InteropServices.COMException ex) {
         // ErrorCode is a signed int, so an HRESULT such as 0x80004004 arrives negative. Masking
         // it with 0xFFFFFFFFL widens it to a long without the sign, so it can match the unsigned
         // case labels below.
         long ui32Err = ex.ErrorCode & 0xFFFFFFFFL;

         switch(ui32Err)
         {
            // These three HRESULTs leave rc_p at 0 with an empty description, so the caller reads
            // them as success.
            case 0x8004000C:
            case 0x80004004:
            case 0x80041FE0:
            {
               sDescription_p = "";
               rc_p = 0;
               break;
            }
            // Any other COM failure sets rc_p to 1. Exceptions that are not COMException pass
            // through to the caller, and the out values are then never assigned.
            default:
               sDescription_p = "";
               rc_p = 1;
               break;
         }
      }
   }

   /// <summary>
   /// Returns the project names, or an empty string on a COM error
   /// </summary>
   /// <param name="sProjNames_p"></param>
   public static void GetAllProjectNames(out String sProjNames_p)
   {
      try
      {
         VSIPHelperAccessor objVSIPHelper = new VSIPHelperAccessorClass();
         VSIPHelper vsip_h =  objVSIPHelper.GetGlobalVSIPHelper();
         
         // The names come back as one string exactly as the service returns it. No splitting or
         // checking is done here.
         sProjNames_p = vsip_h.GetAllDB2ProjectNames();
      } catch (System.Runtime.InteropServices.COMException)
      {
         // An empty string stands for both "no projects" and "service unavailable", so callers
         // cannot tell the two apart.
         sProjNames_p = "";
      }
      
   }

   /// <summary>
   /// Returns the project's catalog, or an empty string on a COM error
   /// </summary>
   /// <param name="sProjName_p"></param>
   /// <param name="sProjCatalog_p"></param>
   public static void GetProjectCatalog( String sProjName_p, out String sProjCatalog_p)
   {
      
      try
      {
         VSIPHelperAccessor objVSIPHelper = new VSIPHelperAccessorClass();
         VSIPHelper vsip_h =  objVSIPHelper.GetGlobalVSIPHelper();
         
         sProjCatalog_p = vsip_h.GetDB2ProjectCatalog(sProjName_p);
      } catch (System.Runtime.InteropServices.COMException)
      {
         // On a COM error the catalog is empty, the same as for a project with no catalog.
         sProjCatalog_p = "";
      }
      
   }
}
}
