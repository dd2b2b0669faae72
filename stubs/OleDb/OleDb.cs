// Stand-in for System.Data.OleDb with the Jet provider, compiled into WordDown where the build is not
// on Windows: Mono's OleDb throws NotImplementedException and there is no Jet engine here. Only the
// members that the program calls are here. A database file is handed on to Mono.Data.Sqlite, a
// workbook (Extended Properties 'Excel 8.0;...') is read with NPOI.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Integer = 3,
        Char = 129
    }

    public class OleDbConnection
    {
        internal readonly SqliteConnection Database;
        internal HSSFWorkbook Workbook;
        private readonly string sWorkbookPath;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            string source = Convert.ToString(builder["Data Source"]).Trim().Replace('\\', '/');
            object extended;
            if (builder.TryGetValue("Extended Properties", out extended) && Convert.ToString(extended).StartsWith("Excel"))
            {
                sWorkbookPath = source;
            }
            else
            {
                // A missing file fails at Open, as it does with Jet.
                Database = new SqliteConnection("Data Source=" + source + ";FailIfMissing=True");
            }
        }

        public void Open()
        {
            if (Database != null)
            {
                Database.Open();
                return;
            }
            using (FileStream stream = File.OpenRead(sWorkbookPath))
            {
                Workbook = new HSSFWorkbook(stream);
            }
        }

        public void Close()
        {
            if (Database != null)
            {
                Database.Close();
            }
            Workbook = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class OleDbParameter
    {
        internal readonly string Name;
        internal readonly DbType Type;

        public OleDbParameter(string name, OleDbType dataType, int size)
        {
            Name = name;
            Type = dataType == OleDbType.Integer ? DbType.Int32 : DbType.String;
        }

        public object Value { get; set; }
    }

    public class OleDbCommand
    {
        private readonly string sCommandText;
        private readonly OleDbConnection connection;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            sCommandText = cmdText;
            this.connection = connection;
        }

        public List<OleDbParameter> Parameters { get; } = new List<OleDbParameter>();

        /// <summary>Runs the statement on the database; parameters bind by their names.</summary>
        public int ExecuteNonQuery()
        {
            // Jet takes "delete * from", SQLite only "delete from".
            string sql = Regex.Replace(sCommandText, @"^\s*delete\s+\*\s+from\b", "delete from", RegexOptions.IgnoreCase);
            using (SqliteCommand command = new SqliteCommand(sql, connection.Database))
            {
                foreach (OleDbParameter parameter in Parameters)
                {
                    SqliteParameter bound = new SqliteParameter(parameter.Name, parameter.Type);
                    bound.Value = parameter.Value;
                    command.Parameters.Add(bound);
                }
                return command.ExecuteNonQuery();
            }
        }
    }

    public class OleDbDataAdapter
    {
        private readonly string sSelectText;
        private readonly OleDbConnection connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            sSelectText = selectCommandText;
            connection = selectConnection;
        }

        /// <summary>
        /// Fills a table from the database, or from the sheet named in "[Sheet$]" of an open
        /// workbook: the first row's texts name the columns and every cell is read as text.
        /// </summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            if (connection.Database != null)
            {
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(sSelectText, connection.Database))
                {
                    return adapter.Fill(dataSet, srcTable);
                }
            }
            ISheet sheet = connection.Workbook.GetSheet(Regex.Match(sSelectText, @"\[(.+?)\$\]").Groups[1].Value);
            DataTable table = dataSet.Tables.Add(srcTable);
            IRow header = sheet.GetRow(sheet.FirstRowNum);
            foreach (ICell cell in header)
            {
                table.Columns.Add(cell.ToString());
            }
            for (int i = sheet.FirstRowNum + 1; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                if (row == null)
                {
                    continue;
                }
                DataRow line = table.NewRow();
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    line[j] = Convert.ToString(row.GetCell(header.FirstCellNum + j));
                }
                table.Rows.Add(line);
            }
            return table.Rows.Count;
        }

        public void Dispose()
        {
        }
    }
}
