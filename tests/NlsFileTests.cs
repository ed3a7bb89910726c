/*
 * Writes small NLS_STRINGS files into a temporary folder of each test's own and runs
 * CompareNlsFiles on them, checking both key lists, the report text and the log copy. The
 * constructor creates the folder and Dispose deletes it with everything in it.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

namespace IBM.Data.Tools.Db2Utilities.Tests {
/// <summary>
/// NlsUtilities.CompareNlsFiles on files the tests write. Files that fail to load are left out:
/// that path opens a modal message box.
/// </summary>
public class NlsFileTests : IDisposable {
   /// <summary>
   /// Each report section ends with this separator.
   /// </summary>
   const string Separator = "\r\n\r\n==================================\r\n\r\n";

   readonly string sFolder_m = Path.Combine(Path.GetTempPath(), "nls" + Guid.NewGuid().ToString("N"));

   public NlsFileTests() {
      Directory.CreateDirectory(sFolder_m);
   }

   public void Dispose() {
      Directory.Delete(sFolder_m, true);
   }

   string Write(string sName, string sEntries) {
      string sPath = Path.Combine(sFolder_m, sName);
      // The entries are wrapped in the NLS_STRINGS root element that the comparison reads.
      File.WriteAllText(sPath, "<NLS_STRINGS>" + sEntries + "</NLS_STRINGS>");
      return sPath;
   }

   [Fact]
   public void ReportsMissingAndDuplicateEntries() {
      // C is missing from the test file, E is only in it, D is empty there and B repeats in
      // the master.
      string sMaster = Write("master.xml", "<A>a</A><B>b</B><B>b2</B><C>c</C><D>d</D>");
      string sTest = Write("test.xml", "<A>x</A><B>y</B><D> </D><E>e</E>");
      string sLog = Path.Combine(sFolder_m, "compare.log");
      SortedList missingKeys, duplicateKeys;
      string sErrorText;

      Assert.True(NlsUtilities.CompareNlsFiles(sTest, sMaster, sLog,
            out missingKeys, out duplicateKeys, out sErrorText));

      // missingKeys holds keys found only in the test file, here E; duplicateKeys takes the
      // master's findings: B repeated, C absent from the test file and D whose test value is only
      // a space, which counts as absent. SortedList keeps the keys in order.
      Assert.Equal(new object[] { "E" }, missingKeys.GetKeyList());
      Assert.Equal(new object[] { "B", "C", "D" }, duplicateKeys.GetKeyList());
      // The test file's section comes first and the master's second; each "Does NOT Exist!" line
      // keeps a trailing space.
      string sExpected = "\r\nFollowing are error(s) found in " + sTest + "\r\n"
            + "\r\nE :: Does NOT Exist! " + Separator
            + "\r\nFollowing are error(s) found in " + sMaster + "\r\n"
            + "\r\nB :: Has Duplicate(s)!"
            + "\r\nC :: Does NOT Exist! "
            + "\r\nD :: Does NOT Exist! " + Separator;
      Assert.Equal(sExpected, sErrorText);
      // The log file is expected to hold exactly the returned text.
      Assert.Equal(sExpected, File.ReadAllText(sLog));
   }

   [Fact]
   public void MatchingFilesGiveNoEntries() {
      string sMaster = Write("master.xml", "<A>a</A><B>b</B>");
      string sTest = Write("test.xml", "<B>y</B><A>x</A>");
      SortedList missingKeys, duplicateKeys;
      string sErrorText;

      Assert.True(NlsUtilities.CompareNlsFiles(sTest, sMaster, null,
            out missingKeys, out duplicateKeys, out sErrorText));

      Assert.Empty(missingKeys);
      Assert.Empty(duplicateKeys);
      // With nothing found, no header is written and the report is a single separator.
      Assert.Equal(Separator, sErrorText);
   }

   [Fact]
   public void NullFileNameReturnsFalse() {
      SortedList missingKeys, duplicateKeys;
      string sErrorText;

      // A null test file name is expected to return false and leave missingKeys and sErrorText
      // null.
      Assert.False(NlsUtilities.CompareNlsFiles(null, Write("master.xml", "<A>a</A>"), null,
            out missingKeys, out duplicateKeys, out sErrorText));
      Assert.Null(missingKeys);
      Assert.Null(sErrorText);
   }
}
}
