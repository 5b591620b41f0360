using System;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace EvvaLix.ASPMenu.Tests
{
	[Collection("Site")]
	public class DatabaseTests
	{
		private readonly Site site;

		public DatabaseTests(Site site)
		{
			this.site = site;
		}

		/// <summary>
		/// Makes an SQLite file from the shipped schema, with the settings of the control, a root group of four items and a group under the last
		/// </summary>
		private string MakeDatabase(string name, string schemaChange = "")
		{
			string file = Path.Combine(site.Folder, name);
			// ASPMenu.sql must be copied to the test output folder, since it is read from the base
			// directory.
			string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ASPMenu.sql"));
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
			using (SqliteCommand command = connection.CreateCommand())
			{
				connection.Open();
				// Swapping the StatusBarTip column definition for another one gives a MenuItem
				// table with a column the control does not know. All statements run in the one
				// ExecuteNonQuery below.
				command.CommandText = (schemaChange == "" ? schema : schema.Replace("StatusBarTip TEXT", schemaChange)) +
					"INSERT INTO ASPMenu (AspMenu, Orientation, MenuItemHeight, VisibleHeight, Scrollable) VALUES ('main', 'Horizontal', 25, 40, 1);" +
					"INSERT INTO MenuGroup (MenuGroup) VALUES ('root');" +
					"INSERT INTO MenuGroup (MenuGroup, ParentMenuItem) VALUES ('more', 'i4');" +
					"INSERT INTO MenuItem (MenuItem, Caption, MenuGroup) VALUES ('i1', 'Alpha', 'root'), ('i2', 'Beta', 'root'), ('i3', 'Gamma', 'root'), ('i4', 'Delta', 'root');" +
					"INSERT INTO MenuItem (MenuItem, Caption, Href, Target, MenuGroup) VALUES ('i5', 'Epsilon', 'e.aspx', '_top', 'more'), ('i6', 'Zeta', 'z.aspx', '_self', 'more');";
				command.ExecuteNonQuery();
			}
			return file;
		}

		private string Render(string page, string file)
		{
			site.WritePage(page, "DataSource=\"Database\" DatabaseConnectionString=\"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file + "\"");
			return site.Menu(page);
		}

		[Fact]
		public void DatabaseMenuRendersItsRowsInOrderWithTheControlSettings()
		{
			string html = Render("database.aspx", MakeDatabase("menu.db"));

			Assert.Equal(new[] { "Alpha", "Beta", "Gamma", "Delta" }, Site.Captions(html, "Menu1_00"));
			// Group ids add the parent's index to its group id. Delta is item 03 of Menu1_00, so
			// its group is Menu1_0003.
			Assert.Equal(new[] { "Epsilon", "Zeta" }, Site.Captions(html, "Menu1_0003"));
			Assert.Contains("displayRootMouseOver(&#39;Menu1_00_00&#39;, 0, 0,", html);
			Assert.Contains("openLink( &#39;e.aspx&#39;, &#39;_top&#39;)", html);
			// The 40 and 25 checked here come from VisibleHeight and MenuItemHeight in the ASPMenu
			// row.
			Assert.Contains("HEIGHT: 40px; OVERFLOW-Y: hidden", Site.Group(html, "Menu1_0003"));
			Assert.Contains("style=\"height: 25px; text-indent: 0px\"", html);
		}

		[Fact]
		public void DatabaseErrorsShowInTheMessageBox()
		{
			string missing = Render("nodatabase.aspx", Path.Combine(site.Folder, "missing.db"));
			string column = Render("badcolumn.aspx", MakeDatabase("colour.db", "Colour TEXT"));

			Assert.Contains("Cant Open Database", missing);
			Assert.False(File.Exists(Path.Combine(site.Folder, "missing.db")));
			Assert.Contains("The column name: colour, column number: 8 in MenuItem table is not valid.", column);
		}
	}
}
