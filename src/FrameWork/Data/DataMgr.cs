/*
 * Owns one SQLite connection and one cached SqlService per row type. The connection opens in Init
 * or on first Connection access; if the database file did not exist yet, a SQL script from
 * Resources is run once to build the schema. SqlService<T> reads its whole table into memory on
 * the first query and answers Where and WhereList from that list. Insert and Clear drop the list
 * so the next query reads the table again, and Update changes the cached rows and writes them
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using UnityEngine;

namespace FrameWork.Data
{
    /// <summary>
    /// 数据管理：游戏数据库放在persistentDataPath下，首次运行时用Resources里的SQL脚本建库
    /// </summary>
    public class DataMgr : Singleton<DataMgr>
    {
        private const string DB_NAME = "game.db";
        private const string SQL_SCRIPT = "Data/game";

        private SQLiteConnection connection;
        /// <summary>
        /// Keyed by row type; each value is a SqlService&lt;T&gt; stored as object and cast back in
        /// GetSqlService.
        /// </summary>
        private Dictionary<Type, object> services = new Dictionary<Type, object>();

        public SQLiteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    Open();
                }
                return connection;
            }
        }

        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            // The open is synchronous, so the step is already complete when it returns.
            process.IsDone = false;
            Open();
            process.SetComplete();
            return process;
        }

        private void Open()
        {
            // Opening happens only once; Init and the Connection getter may both call it.
            if (connection != null)
            {
                return;
            }
            string path = Path.Combine(Application.persistentDataPath, DB_NAME);
            // Checked before the connection is made, because opening the connection creates the
            // file.
            bool isNew = !File.Exists(path);
            connection = new SQLiteConnection(path);
            if (isNew)
            {
                TextAsset script = Resources.Load<TextAsset>(SQL_SCRIPT);
                // The whole script runs through one sqlite3_exec call, which runs its statements
                // in turn.
                SQLitePCL.raw.sqlite3_exec(connection.Handle, script.text);
                GameDebug.Log("创建数据库：" + path);
            }
        }

        public SqlService<T> GetSqlService<T>() where T : new()
        {
            // There is one service per type for the life of DataMgr, so every caller shares the
            // same row cache.
            if (!services.TryGetValue(typeof(T), out object service))
            {
                service = new SqlService<T>(Connection);
                services.Add(typeof(T), service);
            }
            return (SqlService<T>)service;
        }

        /// <summary>
        /// 丢掉缓存的行，下次查询重新从数据库读
        /// </summary>
        public void ClearData<T>() where T : new()
        {
            // Creates the service if it does not exist yet, then empties its cache.
            GetSqlService<T>().Clear();
        }
    }

    /// <summary>
    /// 一张表的查询、插入与按条件修改某一列
    /// </summary>
    public class SqlService<T> where T : new()
    {
        private SQLiteConnection connection;
        private List<T> rows;

        public SqlService(SQLiteConnection connection)
        {
            this.connection = connection;
        }

        private List<T> Rows
        {
            get
            {
                if (rows == null)
                {
                    // Reads every row at once. Later queries filter this list, so rows written to
                    // the database by other code are not seen until Clear or Insert.
                    rows = connection.Table<T>().ToList();
                }
                return rows;
            }
        }

        public T Where(Func<T, bool> predicate)
        {
            // Returns the first match in table order, or default(T), which is null for class rows,
            // when nothing matches.
            foreach (T row in Rows)
            {
                if (predicate(row))
                {
                    return row;
                }
            }
            return default(T);
        }

        public List<T> WhereList(Func<T, bool> predicate)
        {
            // A null predicate gives a copy of all rows. Either way the list is new but holds the
            // cached row objects, so changing a row changes the cache.
            return predicate == null ? new List<T>(Rows) : Rows.FindAll(row => predicate(row));
        }

        /// <summary>
        /// 主键相同的旧行被替换，缓存下次查询时重新读
        /// </summary>
        public void Insert(T row)
        {
            connection.InsertOrReplace(row);
            // The next query reloads the table, including the new row.
            rows = null;
        }

        /// <summary>
        /// 把满足条件的行的column列改为value（按主键参数化更新）
        /// </summary>
        public void Update(Predicate<T> predicate, string column, object value)
        {
            // GetProperty is case-sensitive and finds only public properties. An unknown column
            // gives null, and SetValue then throws. The value must fit the property's type, e.g. a
            // float for WalkSpeed.
            var property = typeof(T).GetProperty(column);
            foreach (T row in Rows.FindAll(predicate))
            {
                property.SetValue(row, value);
                // The cached row is changed in place and written by primary key, so cache and
                // database agree; with no matching rows nothing is written.
                connection.Update(row);
            }
        }

        public void Clear()
        {
            rows = null;
        }
    }

    public static class LocalFileMgr
    {
        public static int GetInt(string key)
        {
            // A key that was never set gives 0.
            return PlayerPrefs.GetInt(key);
        }
    }
}
