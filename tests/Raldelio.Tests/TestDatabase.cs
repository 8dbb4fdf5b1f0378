using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

// The program keeps its tables and database path in static fields, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Raldelio.Tests {
    /// <summary>
    /// Points the whole program at one fresh temporary database for the test run and builds the
    /// table collections, as the start does.
    /// </summary>
    static class TestDatabase {
        static readonly object gate = new object();
        static bool ready;

        public static void Use() {
            lock(gate) {
                if(ready)
                    return;
                CardDataBase.DBPath = Path.Combine(Path.GetTempPath(), "raldelio-test-" + Guid.NewGuid().ToString("N") + ".db");
                CardDataBase.setTables();
                ready = true;
            }
        }

        /// <summary>
        /// Runs one statement on the test database, with the values bound as @p0, @p1, ...
        /// </summary>
        public static void Execute(string sql, params object[] values) {
            Use();
            using(var conn = MyDataBase.Connect(CardDataBase.DBPath))
            using(var cmd = new SQLiteCommand(sql, conn)) {
                for(int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
