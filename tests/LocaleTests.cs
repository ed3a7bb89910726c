/*
 * Checks that a locale name assigned to NlsUtilities decides the language it reports, whether
 * TryGetLocaleName accepts it, which IME mode each language gets and how ApplyImeModes treats a
 * form's control tree. Each step assigns LocaleName and then reads the effect.
 */
using System.Windows.Forms;
using Xunit;

namespace IBM.Data.Tools.Db2Utilities.Tests {
/// <summary>
/// Locale and IME helpers. The resolved locale is process-wide, so every test sets LocaleName
/// before its first call.
/// </summary>
public class LocaleTests {
   [Fact]
   public void LocaleNameSetBeforeUseIsUsed() {
      NlsUtilities.LocaleName = "ja-JP";
      Assert.Equal("ja-JP", NlsUtilities.LocaleLanguage);

      string sLocale;
      foreach (string sName in new string[] { "zh-CN", "ja", "ko-KR" }) {
         NlsUtilities.LocaleName = sName;
         Assert.True(NlsUtilities.TryGetLocaleName(out sLocale), sName);
         Assert.Equal(sName, sLocale);
      }

      // The padded name is expected to fail the check yet come back trimmed as "en-US", so the out
      // value is filled even when the method returns false.
      NlsUtilities.LocaleName = " en-US ";
      Assert.False(NlsUtilities.TryGetLocaleName(out sLocale));
      Assert.Equal("en-US", sLocale);

      Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-16\" ?>", NlsUtilities.GetXmlDeclaration());
   }

   [Fact]
   public void GetImeModeFollowsTheLanguage() {
      // Chinese and Japanese expect ImeMode.On, Korean expects Alpha, and another language such as
      // English expects NoControl.
      Assert.Equal(ImeMode.On, NlsUtilities.GetImeMode("zh-CN"));
      Assert.Equal(ImeMode.On, NlsUtilities.GetImeMode("ja"));
      Assert.Equal(ImeMode.Alpha, NlsUtilities.GetImeMode("ko-KR"));
      Assert.Equal(ImeMode.NoControl, NlsUtilities.GetImeMode("en-US"));
   }

   [Fact]
   public void ApplyImeModesSetsEveryControlUnderAnAsianLocaleOnly() {
      using (Form form = new Form()) {
         Panel panel = new Panel();
         TextBox textBox = new TextBox();
         panel.Controls.Add(textBox);
         form.Controls.Add(panel);
         // The default modes are kept so that the English pass can show nothing was changed.
         ImeMode formMode = form.ImeMode, panelMode = panel.ImeMode, textBoxMode = textBox.ImeMode;

         NlsUtilities.LocaleName = "en-US";
         NlsUtilities.ApplyImeModes(form);
         Assert.Equal(formMode, form.ImeMode);
         Assert.Equal(panelMode, panel.ImeMode);
         Assert.Equal(textBoxMode, textBox.ImeMode);

         // Under Japanese the form, the panel and the text box nested in the panel all take On, so
         // the call has to reach controls inside containers.
         NlsUtilities.LocaleName = "ja-JP";
         NlsUtilities.ApplyImeModes(form);
         Assert.Equal(ImeMode.On, form.ImeMode);
         Assert.Equal(ImeMode.On, panel.ImeMode);
         Assert.Equal(ImeMode.On, textBox.ImeMode);
      }
   }
}
}
