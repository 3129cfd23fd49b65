/*
 * Runs SQL against a datastore spec, opening a new connection for each call and closing it when
 * the call ends. The provider and connection string are chosen from the spec at each open, so
 * changing the spec's Filename or mode redirects later calls. Values are passed as parameters
 * named by position. LoadTable and SaveTable pair up: one reads a table with its schema, the other
 * writes its changes back through a command builder.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;

using Mono.Data.Sqlite;
using Npgsql;
using ILStandardLIB;

namespace ILVSLib.Datastores
{
    // the engine under a datastore spec: a project file (SQLite) or the server (PostgreSQL);
    // the schema (Data/schema.sql) is created where it is absent: once a process for each datastore, and in every new file
    public class Datastore
    {
        /// <summary>
        /// Keyed by connection string and shared by every instance in the process; Add returns true
        /// only the first time.
        /// </summary>
        static readonly HashSet<string> s_Prepared = new HashSet<string>();
        readonly DatastoreSpec m_Spec;

        public Datastore(DatastoreSpec spec)
        {
            m_Spec = spec;
        }

        DbProviderFactory Factory
        {
            get { return m_Spec.IsFileMode ? (DbProviderFactory)SqliteFactory.Instance : NpgsqlFactory.Instance; }
        }

        DbConnection Open()
        {
            DbConnection conn = Factory.CreateConnection();
            string connStr = m_Spec.IsFileMode ? "Data Source=" + m_Spec.Filename
                : string.Format("Host={0};Database={1};Username={2};Password={3}", m_Spec.ServerName, m_Spec.DBName, m_Spec.ServerUserId, m_Spec.ServerPassword);
            // Tested before conn.Open, so a file that the open call itself creates still counts as
            // new.
            bool newFile = m_Spec.IsFileMode && !File.Exists(m_Spec.Filename);
            conn.ConnectionString = connStr;
            conn.Open();
            // The set covers the first use of a server or file in this process, and newFile covers
            // a file created again later under a known name. The script is split on every ";", so
            // no statement in it may contain one.
            if (s_Prepared.Add(connStr) || newFile)
                foreach (string sql in ilStandardLIB.RsrcMngr.GetTextRsrc("Data.schema.sql").Split(';'))
                    if (sql.Trim() != "")
                        Command(conn, sql).ExecuteNonQuery();
            return conn;
        }

        DbCommand Command(DbConnection conn, string sql, params object[] values)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter prm = cmd.CreateParameter();
                // The first value becomes @p0, the second @p1, so the SQL must use names that
                // match the argument positions.
                prm.ParameterName = "@p" + i;
                prm.Value = values[i];
                cmd.Parameters.Add(prm);
            }
            return cmd;
        }

        public DataTable CreateAndLoadDatatable(string tableName, string sql)
        {
            DataTable dt = new DataTable(tableName);
            using (DbConnection conn = Open())
            {
                DbDataAdapter da = Factory.CreateDataAdapter();
                da.SelectCommand = Command(conn, sql);
                da.Fill(dt);
            }
            return dt;
        }

        // a table to edit and save back: with its keys and column lengths; asNew: its rows to be inserted
        public DataTable LoadTable(string tableName, string sql, bool asNew)
        {
            DataTable dt = new DataTable(tableName);
            using (DbConnection conn = Open())
            {
                DbDataAdapter da = Factory.CreateDataAdapter();
                da.SelectCommand = Command(conn, sql);
                // FillSchema brings the keys and column lengths the command builder in SaveTable
                // needs. With AcceptChangesDuringFill off, the rows stay Added.
                da.FillSchema(dt, SchemaType.Source);
                da.AcceptChangesDuringFill = !asNew;
                da.Fill(dt);
            }
            return dt;
        }

        // writes the changes of a table loaded by LoadTable to the table of its name
        public void SaveTable(DataTable dt)
        {
            using (DbConnection conn = Open())
            {
                DbDataAdapter da = Factory.CreateDataAdapter();
                // The builder derives insert, update and delete commands from this select on the
                // table named like dt; updates and deletes need the primary key that LoadTable
                // loaded.
                da.SelectCommand = Command(conn, "select * from " + dt.TableName);
                DbCommandBuilder cb = Factory.CreateCommandBuilder();
                cb.DataAdapter = da;
                da.Update(dt);
            }
        }

        public int Execute(string sql, params object[] values)
        {
            using (DbConnection conn = Open())
                return Command(conn, sql, values).ExecuteNonQuery();
        }

        public object Scalar(string sql, params object[] values)
        {
            using (DbConnection conn = Open())
                return Command(conn, sql, values).ExecuteScalar();
        }
    }
}
