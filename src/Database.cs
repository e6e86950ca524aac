/*
 * Wraps one SQLite connection that stores the app's settings and token. The constructor sets up
 * the schema on a first install. Every other method takes the shared static lock around one query,
 * insert or update, so calls from different threads or instances run one at a time.
 */
using System;
using SQLite;

namespace taldetra
{
    // ********
    // CABS+
    // Database handling functions handles the queries to the local sqlite db.
    // ********

    public class Database
    {
        private SQLiteConnection database;
        /// <summary>
        /// Static, so every Database instance shares this lock, even instances built over different
        /// connections.
        /// </summary>
        static object locker = new object();

        public Database(SQLiteConnection conn, bool bUpdate)
        {
            database = conn;
            // When bUpdate is false, the three tables are created and a version row of 1 is
            // written. When it is true, the schema is left untouched.
            if (!bUpdate)
            {
                database.CreateTable<DbVersion>();
                database.CreateTable<Settings>();
                database.CreateTable<Token>();
                database.Insert(new DbVersion
                {
                    Version = 1,
                });
            }
        }

        public Settings GetSettings()
        {
            lock (locker)
            {
                var list = database.Query<Settings>("SELECT * FROM [Settings]");

                // With no settings row the result is null, so callers must check it before use.
                if (list.Count == 0)
                    return null;

                return list[0];
            }
        }

        public void AddSettings(Settings user)
        {
            lock (locker)
            {
                database.Insert(user);
            }
        }

        public void UpdateSettings(Settings user)
        {
            lock (locker)
            {
                database.Update(user);
            }
        }

        public void AddToken(Token token)
        {
            lock (locker)
            {
                // Clearing the table before the insert leaves at most one token row after this
                // call, and GetToken relies on that by reading only the first row.
                database.DeleteAll<Token>();
                database.Insert(token);
            }
        }

        public string GetToken()
        {
            lock (locker)
            {
                var list = database.Query<Token>("SELECT * FROM [Token]");

                // When no token is stored, the result is an empty string rather than null.
                if (list.Count == 0)
                    return "";

                return list[0].Value;
            }
        }

        public bool TokenExists(string token)
        {
            lock(locker)
            {
                // The value is bound through the ? parameter rather than placed into the SQL text.
                var list = database.Query<Token>("SELECT * FROM [Token] Where Value = ?",token);
                return list.Count > 0;
            }
        }
    }
}
