/*
 * Wraps one SQLite connection, opened from CardDataBase.DBPath when an instance is created. A
 * missing database file is created and filled from the embedded Schema.sql script on first
 * connect. Queries are built from table descriptor collections and streamed back as a live
 * SQLiteDataReader, valid only while the enumeration runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Raldelio {
    public class MyDataBase {
        /*
         * フィールド
         */
        protected SQLiteConnection conn;
        protected string db_path;

        /*
         * メソッド
         */
        // コンストラクタ: CardDataBase.DBPath のデータベースに接続する
        public MyDataBase() {
            db_path = CardDataBase.DBPath;
            conn = Connect(db_path);
        }

        // 接続を開く。まだ無いファイルには Schema.sql のテーブルを作る
        public static SQLiteConnection Connect(string path) {
            // Checked before Open, because opening creates the file, after which it would always
            // exist.
            bool is_new = !File.Exists(path);
            var connection = new SQLiteConnection("Data Source=" + path);
            connection.Open();
            if(is_new) {
                // The resource name must match exactly; a null stream makes the StreamReader
                // constructor throw.
                using(var stream = typeof(MyDataBase).Assembly.GetManifestResourceStream("Schema.sql"))
                using(var reader = new StreamReader(stream))
                using(var command = new SQLiteCommand(reader.ReadToEnd(), connection))
                    command.ExecuteNonQuery();
            }
            return connection;
        }

        // 接続を切る
        public void Close() { 
            conn.Close();
        }

        // テーブル取得関連
        public void setTables() {
        }
        // テーブル結合関連
        public static ReadOnlyCollection<string> setTableElement(params string[] elements) {
            return Array.AsReadOnly(elements);
        }

        // 指定したSQL文に対応して、SQLiteDataReaderの列挙子を返す。
        public IEnumerable<SQLiteDataReader> SQL(string sql) {
            // Because the method is an iterator, this check runs on the first MoveNext, not when
            // SQL is called.
            if(conn.State != ConnectionState.Open)
                throw new InvalidOperationException("ConnectionStateが接続中以外で " + sql + " が呼ばれた");
            using(var command = new SQLiteCommand(sql, conn))
            using(var reader = command.ExecuteReader()) {
                // Each item is the same reader moved to the next row, so its columns must be read
                // before advancing. Finishing or breaking out of the loop disposes both reader and
                // command.
                while(reader.Read())
                    yield return reader;
            }
        }

        // テーブル内のすべての情報を返す
        public IEnumerable<SQLiteDataReader> GetAllData(ReadOnlyCollection<string> table) {
            // For example, {"a", "b", "id"} builds SELECT * FROM a INNER JOIN b ON  b.id=a.id.
            // Entries after the first must come in table/column pairs, since a trailing single
            // entry makes table[i + 1] throw.
            string sql = "SELECT * FROM " + table[0];
            for(int i = 1; i < table.Count; i += 2) {
                sql += " INNER JOIN " + table[i] + " ON " + " " + table[i] + "." + table[i + 1] + "=" + table[0] + "." + table[i + 1];
            }
            foreach(var reader in SQL(sql))
                yield return reader;
        }

        // 特定の情報にマッチするデータを返す
        public IEnumerable<SQLiteDataReader> SimpleGetData(ReadOnlyCollection<string> table, int column_num, string data) {
            string sql = "SELECT * FROM " + table[0];
            for(int i = 1; i < table.Count; i += 2) {
                sql += " INNER JOIN " + table[i] + " ON " + " " + table[i] + "." + table[i + 1] + "=" + table[0] + "." + table[i + 1];
            }
            // Only the compared value is bound as a parameter. The column is table[column_num],
            // qualified with the base table name by JoinColumn.
            sql += " WHERE " + JoinColumn(table, column_num) + " == @data";
            if(conn.State != ConnectionState.Open)
                throw new InvalidOperationException("ConnectionStateが接続中以外で " + sql + " が呼ばれた");
            using var command = new SQLiteCommand(sql, conn);
            command.Parameters.AddWithValue("@data", data);
            using(var reader = command.ExecuteReader()) {
                while(reader.Read())
                    yield return reader;
            }
        }

        // Join用
        public string JoinColumn(ReadOnlyCollection<string> table, int num) {
            // For example, num 2 on {"a", "b", "id"} gives a.id.
            return table[0] + "." + table[num];
        }
        public string JoinId(ReadOnlyCollection<string> table1, ReadOnlyCollection<string> table2) {
            // Compares the second entry of each descriptor: {"a", "x"} and {"b", "y"} give
            // a.x=b.y.
            return table1[0] + "." + table1[1] + "=" + table2[0] + "." + table2[1];
        }
    }
}
