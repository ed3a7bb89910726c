using System;
using System.Collections.Generic;
using Xunit;

namespace IBM.Data.Tools.Db2Utilities.Tests {
/// <summary>
/// Db2Interop's calls to the helper service. The helper is process-wide, so every test uses
/// project names of its own.
/// </summary>
public class HelperServiceTests {
   static string NewName(string sPrefix) {
      return sPrefix + Guid.NewGuid().ToString("N");
   }

   [Fact]
   public void ProcessedProjectsAreListedWithTheirCatalogs() {
      string sFirst = NewName("First"), sSecond = NewName("Second");
      string sFirstXml = "<project name=\"first\"><table>T1</table></project>";
      string sSecondXml = "<project name=\"second\"/>";
      int rc;
      string sDescription, sNames, sCatalog;

      Db2Interop.ProcessProjectXml(sFirst, sFirstXml, out rc, out sDescription);
      Assert.Equal(0, rc);
      Assert.Equal("", sDescription);
      Db2Interop.ProcessProjectXml(sSecond, sSecondXml, out rc, out sDescription);
      Assert.Equal(0, rc);

      Db2Interop.GetAllProjectNames(out sNames);
      List<string> names = new List<string>(sNames.Split(';'));
      Assert.True(names.IndexOf(sFirst) >= 0);
      Assert.True(names.IndexOf(sFirst) < names.IndexOf(sSecond));

      Db2Interop.GetProjectCatalog(sFirst, out sCatalog);
      Assert.Equal(sFirstXml, sCatalog);
      Db2Interop.GetProjectCatalog(sSecond, out sCatalog);
      Assert.Equal(sSecondXml, sCatalog);
   }

   [Fact]
   public void ErrorsComeBackAsReturnCodesAndEmptyCatalogs() {
      string sBroken = NewName("Broken");
      int rc;
      string sDescription, sNames, sCatalog;

      // XML that does not parse is refused with the parser's message and is not stored.
      Db2Interop.ProcessProjectXml(sBroken, "<project>", out rc, out sDescription);
      Assert.Equal(1, rc);
      Assert.NotEqual("", sDescription);
      Db2Interop.GetAllProjectNames(out sNames);
      Assert.DoesNotContain(sBroken, sNames.Split(';'));

      // An empty name is a COM error that is not one of the three read as success.
      Db2Interop.ProcessProjectXml("", "<project/>", out rc, out sDescription);
      Assert.Equal(1, rc);
      Assert.Equal("", sDescription);

      Db2Interop.GetProjectCatalog(sBroken, out sCatalog);
      Assert.Equal("", sCatalog);
   }
}
}
