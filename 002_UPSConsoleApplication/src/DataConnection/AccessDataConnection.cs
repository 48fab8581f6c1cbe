/*
 * Builds Jet 4.0 OLE DB connection strings. The main Data.mdb is resolved through |DataDirectory|,
 * and month files are at Data\yyyyMM.mdb under the application base directory. It also checks
 * whether a month's file exists.
 */
using System;

using System.IO;


namespace DataConnection
{
    public static class AccessDataConnection
    {
        private static readonly string DataConnection = 
            "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=|DataDirectory|\\Data.mdb; Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER";
        public static string ConnectionString
        {
            get
            {
                return DataConnection;
            }
        }

        public static string CreateAccessConnectionStringForMonth(DateTime AccessNameMonth)
        {
            // The @DataSource token is swapped for the month path. For April 2024 that is the base
            // directory plus \Data\202404.mdb.
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=@DataSource;Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER".Replace("@DataSource", AppDomain.CurrentDomain.BaseDirectory+ "\\Data\\" + AccessNameMonth.ToString("yyyyMM") + ".mdb"); ;
        }

        public static bool CheckAccessFileExists(DateTime AccessNameMonth) {
            // The month is already formatted as a string, so {1:yyyyMM} inserts that string as is.
            // The path matches the one built above.
            string filePath = string.Format("{0}\\Data\\{1:yyyyMM}.mdb", AppDomain.CurrentDomain.BaseDirectory, AccessNameMonth.ToString("yyyyMM"));

           return File.Exists(filePath);
        }


    }
}
