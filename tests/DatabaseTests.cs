/*
 * Checks the app's local database on fresh temporary files: settings stay one row that updates in
 * place, and each added token replaces the stored one, also after the file is reopened.
 */
using taldetra;
using Xunit;

namespace tests
{
	public class DatabaseTests
	{
		[Fact]
		public void SettingsAreKeptAsOneRowAndUpdated()
		{
			App.SetDatabaseConnection(Phone.TempPath(".db3"), false);
			Assert.Null(App.Db.GetSettings());
			App.Db.AddSettings(new Settings { ContactNo = "21234567", Email = "a@example.com", NameSurname = "Anna Borg" });
			var settings = App.Db.GetSettings();
			settings.Email = "b@example.com";
			App.Db.UpdateSettings(settings);
			Assert.Equal("b@example.com", App.Db.GetSettings().Email);
			Assert.Equal("Anna Borg", App.Db.GetSettings().NameSurname);
		}

		[Fact]
		public void OneTokenIsStoredAndReplacedByTheNext()
		{
			var path = Phone.TempPath(".db3");
			App.SetDatabaseConnection(path, false);
			Assert.Equal("", App.Db.GetToken());
			App.Db.AddToken(new Token { Value = "first" });
			App.Db.AddToken(new Token { Value = "second" });
			// Reopening with true, meaning the file exists, shows that the replacement was written
			// to the file and not only held by the first connection.
			App.SetDatabaseConnection(path, true);
			Assert.Equal("second", App.Db.GetToken());
			Assert.True(App.Db.TokenExists("second"));
			Assert.False(App.Db.TokenExists("first"));
		}
	}
}
