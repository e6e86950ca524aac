/*
 * SQLite table holding schema version rows, with Id assigned by the database.
 */
using System;
using SQLite;

namespace taldetra
{
    public class DbVersion
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int Version { get; set; }
    }
}
