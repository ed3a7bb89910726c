// Stand-in for the interop of the development-environment helper service, a host program that
// these machines lack. It keeps the project catalogs in memory for the life of the process and
// holds only the members that Db2Interop calls.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace IBM.Data.Tools.db2vstrt {
/// <summary>
/// Hands out the helper that the whole process shares
/// </summary>
public interface VSIPHelperAccessor {
   VSIPHelper GetGlobalVSIPHelper();
}

/// <summary>
/// The helper service: keeps one XML catalog per project
/// </summary>
public interface VSIPHelper {
   void ProcessDB2ProjectXML(string sProjName_p, string sUDPCode_p, out int rc_p, out string sDescription_p);

   string GetAllDB2ProjectNames();

   string GetDB2ProjectCatalog(string sProjName_p);
}

public class VSIPHelperAccessorClass : VSIPHelperAccessor {
   // Every accessor returns this one helper.
   static readonly VSIPHelper s_globalHelper = new GlobalVSIPHelper();

   public VSIPHelper GetGlobalVSIPHelper() {
      return s_globalHelper;
   }

   class GlobalVSIPHelper : VSIPHelper {
      const int E_INVALIDARG = unchecked((int) 0x80070057);

      // Names in the order first stored, and the catalog of each.
      readonly List<string> projectNames_m = new List<string>();
      readonly Dictionary<string, string> catalogs_m = new Dictionary<string, string>();

      public void ProcessDB2ProjectXML(string sProjName_p, string sUDPCode_p, out int rc_p,
            out string sDescription_p) {
         if (sProjName_p == null || sProjName_p.Length == 0) {
            throw new COMException("The project name is empty.", E_INVALIDARG);
         }

         try {
            new XmlDocument().LoadXml(sUDPCode_p);
         } catch (XmlException ex) {
            rc_p = 1;
            sDescription_p = ex.Message;
            return;
         }

         lock (catalogs_m) {
            if (!catalogs_m.ContainsKey(sProjName_p)) {
               projectNames_m.Add(sProjName_p);
            }
            catalogs_m[sProjName_p] = sUDPCode_p;
         }
         rc_p = 0;
         sDescription_p = "";
      }

      public string GetAllDB2ProjectNames() {
         lock (catalogs_m) {
            return String.Join(";", projectNames_m);
         }
      }

      public string GetDB2ProjectCatalog(string sProjName_p) {
         string sCatalog;
         lock (catalogs_m) {
            if (sProjName_p == null || !catalogs_m.TryGetValue(sProjName_p, out sCatalog)) {
               throw new COMException("Unknown project: " + sProjName_p, E_INVALIDARG);
            }
         }
         return sCatalog;
      }
   }
}
}
