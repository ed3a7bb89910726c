using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace IBM.Data.Tools.Db2Utilities
{

	public class NlsUtilities
	{
		/// <summary>
		/// Appended straight after a key name in the report, so the leading " :: " is what
		/// separates the name from the message.
		/// </summary>
		private static string no_dup = " :: Has Duplicate(s)!";
		private static string not_exist = " :: Does NOT Exist! ";
		/// <summary>
		/// Null means the locale has not been resolved yet; ApplyImeModes, GetEncodingName and
		/// TryGetLocaleName test this, not LocaleName.
		/// </summary>
		private static CultureInfo localeCI = null;
		/// <summary>
		/// A caller may set this to a culture name beforehand; setLocaleDefinition then builds the
		/// culture from it instead of using the current culture.
		/// </summary>
		public static string LocaleName;
		
		/// <summary>
		/// The Locale ID of the current locale. This value is set by calling setLocaleDefinition().
		/// </summary>
		private static int lcid;
		private static string debugLogFile = null;
		private static string errorLogFile = null;

		/// <summary>
		/// Gets the path of the root directory of the DB2 installation.
		/// Falls back to the DB2PATH environment variable.
		/// </summary>
		[Obsolete("Either use IBM.Data.Tools.db2vutlx.CSystem.getDB2Path() or IBM.Data.Tools.Extension.Common.ExtensionUtil.ToolsLocation, depending on whether you want our the db2 install location or product installation.")]
		public static string GetDb2Path()
		{
			string sDB2Path = Db2PathNative.GetInstallPath();
			if (String.IsNullOrEmpty(sDB2Path))
			{
				// Used when the native lookup finds no path.
				sDB2Path = Environment.GetEnvironmentVariable("DB2PATH");
			}
			return sDB2Path;
		}

		/// <summary>
		/// Gets the locale language for the current locale defined in the OS.
		/// </summary>
		public static string LocaleLanguage
		{
			get
			{
				// The locale is resolved lazily on first read and then cached for the life of the
				// process.
				if (LocaleName == null)
				{
					setLocaleDefinition();
				}
				return LocaleName;
			}
		}

		/// <summary>
		/// Sets the locale language based off the current culture, or the culture
		/// from the locale language when it is already set.
		/// This also sets the LCID value.
		/// </summary>
		private static void setLocaleDefinition()
		{
			// Set the locale language.
			if (LocaleName == null)
			{
				localeCI = CultureInfo.CurrentCulture;
				LocaleName = localeCI.ToString();
			}
			else
			{
				// A name that is not a valid culture name makes this constructor throw.
				localeCI = new CultureInfo(LocaleName);
			}
			lcid = localeCI.LCID;
		}

		/// <summary>
		/// Compares two XML documents, by using a stringCulture
		/// XML resource file.
		/// <param name="testDoc">XML document.</param>
		/// <param name="masterDoc">stringCulture XML document to check against.</param>
		/// <param name="checkDuplicates">Also report duplicate entries of the XML document.</param>
		/// <returns>Missing or duplicated entries, stored in a sorted list with key = entry
		/// name and value = description</returns>
		/// </summary>
		public static SortedList CompareNlsNodes(XmlDocument testDoc, XmlDocument masterDoc, bool checkDuplicates)
		{
			// Names already seen with a master value; seeing the same name a second time marks it
			// as a duplicate.
			SortedList ok_keys = new SortedList();
			SortedList errors = new SortedList();
			XmlNodeList key_nodes = testDoc.SelectNodes("/NLS_STRINGS/*");
			foreach (XmlNode key in key_nodes)
			{
				// The lookup uses only the element name, so when the master holds several elements
				// with that name, only the first one is checked.
				string path = "/NLS_STRINGS/" + key.Name;
				XmlNode value = masterDoc.SelectSingleNode(path);
				// An entry whose text is empty or whitespace only is reported as missing, the same
				// as an absent one.
				if (value == null || value.InnerText == null || 
					value.InnerText.Trim().Length == 0)
				{
					// Each name is reported once, however often it repeats in testDoc.
					if (!errors.Contains(key.Name))
					{
						errors.Add(key.Name, not_exist); // not found
					}
				}
				else
				{
					if (checkDuplicates)
					{
						if (!ok_keys.Contains(key.Name))
						{
							// Create list of good entries to find duplicates
							ok_keys.Add(key.Name, null);
						}
						else if (!errors.Contains(key.Name))
						{
							errors.Add(key.Name, no_dup);
						}
					}
				}
			}

			return (errors);
		}


		/// <summary>
		/// Formats the key errors of a stringCulture file.
		/// </summary>
		/// <param name="logFile">Error log file</param>
		/// <param name="keyErrors">SortedList that contains a description of key 
		/// error</param>
		/// <param name="fileName">File which has errors</param>
		/// <returns>Formatted error string or null if there are no errors</returns>
		private static string writeErrors(string logFile, SortedList keyErrors, string fileName)
		{
			string errorLog = null;
			if (keyErrors.Count == 0)
			{
				return null;
			}

			// SortedList yields its keys in sorted order, so the report lists entries
			// alphabetically, for example "\r\nKeyA :: Does NOT Exist! ".
			errorLog = "\r\nFollowing are error(s) found in " + fileName + "\r\n";

			foreach (string key in keyErrors.Keys)
			{
				string val = (string)keyErrors[key];
				errorLog += ("\r\n" + key + val);
			}

			return (errorLog);
		}

		/// <summary>
		/// Compares a stringsCulture file with another stringsCulture file (like
		/// en_US_stringCulture.xml) to make sure that the entries are the
		/// same.
		/// Results are written to the error log file.
		/// </summary>
		/// <param name="testFile">stringCultureFile file to be tested</param>
		/// <param name="masterFile">stringCultureFile that is used as
		/// master(like en_US stringCulture file) to test against.</param>
		/// <param name="logFile">Error log file at specified path. Pass null to ignore.</param>
		/// <param name="missingKeys">Out param: Missing key names of testFile.</param>
		/// <param name="duplicateKeys">Out param: Duplicated key names of masterFile.</param>
		/// <param name="errorText">Out param: Format string of missing and duplicated entries.</param>
		/// <returns> False if any problem occured.</returns>
		public static bool CompareNlsFiles(string testFile, string masterFile, string logFile,
								out SortedList missingKeys, out SortedList duplicateKeys, out string errorText)
		{
			XmlDocument xmlT;
			XmlDocument xmlC;

			missingKeys = null;
			duplicateKeys = null;
			errorText = null;

			if (testFile == null)
			{
				return false;
			}

			if (masterFile == null)
			{
				return false;
			}

			try
			{
				xmlT = new XmlDocument();
				xmlC = new XmlDocument();
			}
			catch (Exception e) 
			{
				errorText += ("\r\n\r\n==================================\r\n\r\n");
				errorText += "Could not open/load " + masterFile + "\r\n";
				errorText += ("\r\n" + e.Message + "\r\n");
				errorText += ("\r\n\r\n==================================\r\n\r\n");
				MessageBox.Show(e.Message);
				return false;
			}

			try
			{
				xmlT.Load(testFile);
			}
			catch (Exception e)
			{
				errorText += ("\r\n\r\n==================================\r\n\r\n");
				errorText += "Could not open/load " + testFile + "\r\n";
				errorText += ("\r\n" + e.Message + "\r\n");
				errorText += ("\r\n\r\n==================================\r\n\r\n");
				MessageBox.Show("Unable to load the XML document " +
								testFile + "\r\n" + e.Message, "Error Loading XML");
				return false;
			}

			try
			{
				xmlC.Load(masterFile);
			}
			catch (Exception e)
			{
				errorText += ("\r\n\r\n==================================\r\n\r\n");
				errorText += "Could not open/load " + masterFile + "\r\n";
				errorText += ("\r\n" + e.Message + "\r\n");
				errorText += ("\r\n\r\n==================================\r\n\r\n");
				MessageBox.Show("Unable to load the XML document " + masterFile + "\r\n" + e.Message, "Error Loading XML");
				return false;
			}

			// Finds keys of the test file that have no value in the master.
			missingKeys = CompareNlsNodes(xmlT, xmlC, false);
			// The roles are swapped here: every master entry is checked against the test file, and
			// repeated master names are reported as duplicates.
			duplicateKeys = CompareNlsNodes(xmlC, xmlT, true);
			errorText = writeErrors(logFile, missingKeys, testFile);

			// The separator goes between the two sections only when the first one exists; += on a
			// null string simply appends.
			if (errorText != null)
			{
				errorText += ("\r\n\r\n==================================\r\n\r\n");
			}

			errorText += writeErrors(logFile, duplicateKeys, masterFile);
			errorText += ("\r\n\r\n==================================\r\n\r\n");

			if (logFile != null)
			{
				try
				{
					// FileMode.Create overwrites any existing log.
					FileStream fs = new FileStream(logFile, FileMode.Create, FileAccess.Write);
					StreamWriter sw = new StreamWriter(fs);
					sw.Write(errorText);
					sw.Close();
				}
				catch (Exception e)
				{
					throw (e);
				}
			}

			return (true);
		}

		/// <summary>
		/// Gets the ImeMode based on the locale.
		/// </summary>
		/// <param name="lang">language</param>
		/// <returns>ImeMode</returns>
		public static ImeMode GetImeMode( string lang )
		{
			ImeMode iMode;
            
			try
			{
				// Chinese and Japanese locales turn the IME on, Korean starts in alphanumeric
				// mode, and every other locale leaves the IME untouched.
				if ("zh-CHS".Equals(lang) || "zh-SG".Equals(lang) ||"zh-CN".Equals(lang) ||
					"zh-CHT".Equals(lang) ||"zh-HK".Equals(lang) ||"zh-MO".Equals(lang) ||
					"ja-JP".Equals(lang) ||"ja".Equals(lang))
				{
					iMode = ImeMode.On;
				}	
				else if ("ko-KR".Equals(lang) || "ko".Equals(lang))
				{
					iMode = ImeMode.Alpha;
				}
				else
				{
					iMode = ImeMode.NoControl;
				}
			}
			catch (Exception)
			{
				// Eat the exception
				iMode = ImeMode.NoControl;
			}
			
			return iMode;
		}

        /// <summary>
        /// This sets the IMEmode of root control and all its children based on the current
        /// locale, for Chinese, Japanese and Korean locales only.
        /// </summary>
        /// <param name="rootControl"></param>
        public static void ApplyImeModes(Control rootControl)
        {
			string lang;
			if (localeCI == null)
			{
				setLocaleDefinition();
			}
						
			// Surrounding whitespace would make the exact comparisons below fail.
			lang = LocaleName.Trim();
						
			// Only these names trigger any change; every other locale leaves all controls as they
			// are.
			if (lang.Equals("ja") || lang.Equals("ja-JP") || lang.Equals("zh-HK") ||
				lang.Equals("zh-MO") || lang.Equals("zh-CN") || lang.Equals("zh-CHS") ||
				lang.Equals("zh-SG") || lang.Equals("zh-CHT") || lang.Equals("ko") ||
				lang.Equals("ko-KR"))
			{
				// Find and set all controls
				ApplyImeModes(rootControl, lang);
			}
		}

        /// <summary>
        /// Recursively sets the imeMode attribute of child controls.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="lang"></param>
        private static void ApplyImeModes(Control parent, string lang)
        {
			if (parent.Controls != null)
			{
				// A control with no children, including a childless root, keeps its current
				// ImeMode.
				if (parent.Controls.Count > 0)					
				{
					foreach ( Control child in parent.Controls)
					{			
						// Depth first: a control's descendants are set before the control itself.
						ApplyImeModes(child, lang);
						child.ImeMode = GetImeMode(lang);						
					}
					parent.ImeMode = GetImeMode(lang);
				}
			}
			
        }

		#region Encoding methods

		//-------------------------------------------------------------------------
		// Encoding methods
		//-------------------------------------------------------------------------

		/// <summary>
		/// Gets the value of the encoding parameter for the XML declaration.
		/// </summary>
		/// <returns>The encoding.</returns>
		public static string GetEncodingName()
		{
			// Resolves the locale as a side effect, even though the returned name does not depend
			// on it.
			if (localeCI == null)
			{
				setLocaleDefinition();
			}

			string lang = LocaleName.Trim();

			// to cover all language, we use unicode now.
			return "UTF-16";
		}

		/// <summary>
		/// Gets the locale name and tells whether it is a Chinese, Japanese or Korean locale.
		/// </summary>
		/// <param name="localeName">Out param: the trimmed locale name.</param>
		/// <returns>True for a Chinese, Japanese or Korean locale.</returns>
		public static bool TryGetLocaleName(out string localeName)
		{
			string lang;
			if (localeCI == null)
			{
				setLocaleDefinition();
			}

			lang = LocaleName.Trim();
			localeName = lang;

			if (lang.Equals("ja-JP") || lang.Equals("ko-KR") || lang.Equals("zh-CHS") ||
				lang.Equals("zh-CN") || lang.Equals("zh-HK") || lang.Equals("zh-MO") ||
				lang.Equals("zh-SG") || lang.Equals("zh-CHT") || lang.Equals("ko") ||
				lang.Equals("zh-TW") || lang.Equals("ja"))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Gets the XML document declaration with its encoding value.
		/// </summary>
		/// <returns>The XML declaration.</returns>
		/// <seealso cref="GetEncodingName"/>		
		public static string GetXmlDeclaration()
		{
			// Produces, for example, <?xml version="1.0" encoding="UTF-16" ?>.
			return "<?xml version=\"1.0\" encoding=\"" + GetEncodingName() + "\" ?>";
		}

		#endregion //Encoding methods

		#region Debug methods

		//-------------------------------------------------------------------------
		// Debug methods
		//-------------------------------------------------------------------------

		/// <summary>
		/// Sets the full file path for collecting debug information.
		/// </summary>
		/// <param name="filePath">filePath</param>
		public static void SetCustomPath(string filePath)
		{
			debugLogFile = filePath;
		}


		/// <summary>
		/// Sets the full file path for collecting error information.
		/// </summary>
		/// <param name="filePath">filePath</param>
		public static void SetFileOverride(string filePath)
		{
			errorLogFile = filePath;
		}

		#endregion

	}

}
