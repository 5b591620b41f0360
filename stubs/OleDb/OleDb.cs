// Stand-in for System.Data.OleDb, which Mono does not implement ("OleDb is not implemented").
// It holds only the members that EvvaLix ASPMenu calls and hands them on to SQLite through
// Mono.Data.Sqlite: the connection string's Data Source names an SQLite database file, in place
// of the MS Access file that the Jet OLE DB provider opened.
using System;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// A connection to the database file named by the connection string's Data Source
	/// </summary>
	public class OleDbConnection : IDisposable
	{
		private string file;
		internal SqliteConnection Sqlite;

		public OleDbConnection(string connectionString)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			object source;
			builder.TryGetValue("Data Source", out source);
			file = Convert.ToString(source);
		}

		/// <summary>
		/// Opens the database file; as with an Access file, one that does not exist is not created
		/// </summary>
		public void Open()
		{
			if (!File.Exists(file))
			{
				throw new InvalidOperationException("Could not find file '" + file + "'.");
			}
			Close();
			Sqlite = new SqliteConnection("Data Source=" + file);
			Sqlite.Open();
		}

		public void Close()
		{
			if (Sqlite != null)
			{
				Sqlite.Dispose();
				Sqlite = null;
			}
		}

		public void Dispose()
		{
			Close();
		}
	}

	/// <summary>
	/// A query run on an open connection
	/// </summary>
	public class OleDbCommand
	{
		private string text;

		public OleDbCommand(string commandText)
		{
			text = commandText;
		}

		public OleDbConnection Connection { get; set; }

		public OleDbDataReader ExecuteReader()
		{
			SqliteCommand command = new SqliteCommand(text, Connection.Sqlite);
			return new OleDbDataReader(command.ExecuteReader());
		}
	}

	/// <summary>
	/// Reads the rows of a query forward only
	/// </summary>
	public class OleDbDataReader
	{
		private SqliteDataReader reader;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			this.reader = reader;
		}

		public int FieldCount
		{
			get { return reader.FieldCount; }
		}

		public string GetName(int ordinal)
		{
			return reader.GetName(ordinal);
		}

		public object GetValue(int ordinal)
		{
			return reader.GetValue(ordinal);
		}

		public bool Read()
		{
			return reader.Read();
		}

		public void Close()
		{
			reader.Close();
		}
	}
}
