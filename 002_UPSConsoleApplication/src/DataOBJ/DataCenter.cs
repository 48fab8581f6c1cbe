/*
 * Abstract base for per-machine data handlers. It owns a connection to the main database, and when
 * built with an index it makes sure table MachineN exists by copying the template table base.
 * Subclasses supply the storing and parsing methods.
 */
using System;
using System.Data.OleDb;
using System.Data;
using DataConnection;

namespace DataOBJ
{
    public abstract class DataCenter
    {
        #region 數據表資料

        /// <summary>
        /// Each instance gets its own connection. It is opened only in InitDataBase, and Close
        /// closes it.
        /// </summary>
        protected OleDbConnection conn = new OleDbConnection(AccessDataConnection.ConnectionString);

        protected string MyTableName;
        /// <summary>
        /// Backing field for IndexMun. It stays 0 until InitDataBase finishes.
        /// </summary>
        protected int M_IndexMun = 0;
        

        #endregion 

        #region database function 


        //初始化db table
        public DataCenter() { }
        public DataCenter(int Index)
        {
            // The parameterless constructor skips this, so such an instance has no table name and
            // a closed connection.
            InitDataBase(Index);
        }
        public void Close()
        {
            conn.Close();
        }
        protected void InitDataBase(int Index)
        {
            // An index of 2 gives table Machine2.
            MyTableName = "Machine" + Index.ToString();

            bool TableIsExists = false;
            // The connection is left open after this method returns, so the owner must call Close.
            conn.Open();
            // The restriction array filters on the fourth column, table type, so only user tables
            // are listed and views and system tables are left out.
            DataTable AllTable = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            foreach (DataRow DR in AllTable.Rows)
            {
                if (MyTableName == DR["TABLE_NAME"].ToString()) { TableIsExists = true; break; }
            }
            //如果table不存在
            if (!TableIsExists)
            {
                //创建模板 
                OleDbCommand cmd = new OleDbCommand();
                // Only indices 0–3 get a copy statement. Any other index leaves cmd with no text
                // or connection, so ExecuteNonQuery fails.
                switch (Index)
                {
                    case 0:
                        // SELECT INTO creates the new table with base's columns and copies any
                        // rows base holds.
                        cmd = new OleDbCommand("SELECT * Into [Machine0] From [base]", conn);
                        break;
                    case 1:
                        cmd = new OleDbCommand("SELECT * Into [Machine1] From [base]", conn);
                        break;
                    case 2:
                        cmd = new OleDbCommand("SELECT * Into [Machine2] From [base]", conn);
                        break;
                    case 3:
                        cmd = new OleDbCommand("SELECT * Into [Machine3] From [base]", conn);
                        break;
                }
                cmd.ExecuteNonQuery();

            }
            // The index is recorded only after the table is known to exist.
            IndexMun = Index;
        }



        public int IndexMun { get { return M_IndexMun; } set { M_IndexMun = value; } }

        public abstract void AddToBank();
        public abstract void AddEventToBank(string MachineName, int Index);
        public abstract void AddEventToBank(string MachineName, int Index, string ErrorCode);
        public abstract void ReceiveToData(string Receive , string ConnPort);

        #endregion
    }

}
