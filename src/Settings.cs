/*
 * SQLite table classes: Token holds one stored string, and Settings holds the user's email,
 * contact number and name. Each has an auto-incremented integer key.
 */
using SQLite;

namespace taldetra
{
    public class Token
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Value { get; set; }
    }

    public class Settings
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Email { get; set; }
        public string ContactNo { get; set; }
        public string NameSurname { get; set; }
    }
}
