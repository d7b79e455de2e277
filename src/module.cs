/*
 * Wraps one SQLite file under the DataDirectory path. The static constructor creates URLMast,
 * Query fills a DataTable from SQL text, and NonQuery runs a statement with positional parameters
 * and returns the changed row count.
 */
using System.Data;
using Mono.Data.Sqlite;

namespace StreamTest
{
    public static class module
    {
        const string constr = "Data Source=|DataDirectory|StreamTest.db";

        static module()
        {
            // Runs once, on the first use of module, so every later call finds the table.
            NonQuery("create table if not exists URLMast (id integer primary key autoincrement, URLName text, URL text)");
        }

        public static DataTable Query(string sql)
        {
            DataTable dt = new DataTable();
            using (SqliteConnection con = new SqliteConnection(constr))
            using (SqliteDataAdapter da = new SqliteDataAdapter(sql, con))
                da.Fill(dt);
            return dt;
        }

        public static int NonQuery(string sql, params object[] values)
        {
            using (SqliteConnection con = new SqliteConnection(constr))
            using (SqliteCommand cmd = new SqliteCommand(sql, con))
            {
                // Parameters are added unnamed and in order, binding to the ? placeholders from
                // left to right.
                foreach (object value in values)
                    cmd.Parameters.Add(new SqliteParameter() { Value = value });
                con.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
