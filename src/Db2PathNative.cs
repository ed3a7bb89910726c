using System;

using System.Text;
using System.Runtime.InteropServices;

namespace IBM.Data.Tools.Db2Utilities
{
    public class Db2PathNative
    {
        #region Native methods

        /// <summary>
        /// function to retrieve the DB2 install Path locate in the installed db2 client
        /// or the db2 user profile's environmental variables.
        /// </summary>
        /// <param name="DB2PATH">The output stringbuilder to contain the db2 installed path.</param>
        /// <param name="iMaxLength">The capacity of the output buffer.</param>
        /// <returns>0 if function executes successfully. Some errors returned otherwise.</returns>
        [DllImport("db2vutil91.dll", CharSet = CharSet.Ansi, EntryPoint = "vsnGetDB2Path")]
        private extern static int vsnGetDB2Path(StringBuilder DB2PATH, int iMaxLength);
             

        #endregion

         /// <summary>
        /// gets the DB2 pcak path.
        /// </summary>
        /// <returns>path to the db2 package</returns>
        public static String GetInstallPath()
        {
            String DB2PATH;
            // The buffer holds 1024 characters, and its capacity is passed along as the limit the
            // native call may write.
            StringBuilder os = new StringBuilder(1024);
            // The status code is not checked, so whatever text the buffer holds is returned either
            // way.
            vsnGetDB2Path(os, os.Capacity);
            DB2PATH = os.ToString();
            return DB2PATH;
        } //end GetInstallPath
    }
}
