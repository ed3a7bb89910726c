using System;
	
namespace IBM.Data.Tools.Db2Utilities
{
	public class ProductInfo
	{
		/// <summary>
		/// Const values are baked into calling assemblies at compile time, so callers must be
		/// rebuilt after a change.
		/// </summary>
		public const string Version = "9.7.8.18";
		public const string ProductName = "IBM Database Add-Ins for Visual Studio";
		public const string CompanyName = "IBM Corporation";
		public const string ProductTitle = "IBM Database Add-Ins for Visual Studio";
		public const string Copyright2 = "Copyright(c) 2002-2013 IBM Corporation. All rights reserved";
		public const string CopyrightNoYears = "Copyright(c) IBM Corporation. All rights reserved";
		/// <summary>
		/// These two follow a different number series from Version.
		/// </summary>
		public const string ShortVersion = "9.1.0";
		public const string AssemblyVersion = "9.1.0.0";		
	}

}
