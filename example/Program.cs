// Example: prints the client install path, then compares a test NLS string file with a master
// one and prints the report.
using System;
using System.Collections;
using IBM.Data.Tools.Db2Utilities;

namespace NlsCompareExample {
class Program {
   static int Main(string[] args) {
      if (args.Length < 2) {
         Console.Error.WriteLine("usage: NlsCompareExample.exe TEST_FILE MASTER_FILE [LOG_FILE]");
         return 1;
      }

      Console.WriteLine("Install path: " + Db2PathNative.GetInstallPath());

      SortedList missingKeys, duplicateKeys;
      string sErrorText;
      bool bOk = NlsUtilities.CompareNlsFiles(args[0], args[1], args.Length > 2 ? args[2] : null,
            out missingKeys, out duplicateKeys, out sErrorText);
      Console.WriteLine(sErrorText);
      return bOk ? 0 : 1;
   }
}
}
