/*
 * These tests run the dao classes against a database with a note table, and the example page over
 * HTTP at the UPLOADURI address. The dataset, reader and Executer calls read and write that table.
 * The upload tests check the page's answer against the files it writes under example/upload and
 * its error log. The tests expect rows 1 and 2 of note to exist. Each count is read relative to
 * the state before the call, because rows and files pile up between runs.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using quavaTia.com;
using quavaTia.dao;
using Xunit;

/// <summary>quavaTia's jobs: the dao against the SQL Server stand-in, the upload and the log through the example page</summary>
public class library
{
	public library()
	{
		// Starts the timer that closes any modal message box and keeps its text in ui.messages, so
		// a box opened during a test cannot block it.
		ui.watch();
	}

	[Fact]
	public void fill_loads_the_rows_of_a_query()
	{
		DataSet ds = new dataset().fill("SELECT id, title FROM note ORDER BY id");
		Assert.Equal("第一条记录", ds.Tables[0].Rows[0]["title"]);
		// The id comes back boxed as a long, so it is compared with 1L; an int 1 would not be
		// equal.
		Assert.Equal(1L, ds.Tables[0].Rows[0]["id"]);
	}

	[Fact]
	public void scalar_runs_a_statement_and_singvalue_gives_the_first_cell()
	{
		// The count is read first so the check holds however many rows earlier runs added: 5
		// before gives "6" after.
		int count = int.Parse(new reader().singvalue("SELECT count(*) FROM note"));
		Assert.True(new Executer().scalar("INSERT INTO note (title) VALUES ('from a test')"));
		Assert.Equal((count + 1).ToString(), new reader().singvalue("SELECT count(*) FROM note"));
		Assert.Equal("", new reader().singvalue("SELECT title FROM note WHERE id = -1"));
	}

	[Fact]
	public void executeofReader_reads_the_rows()
	{
		SqlDataReader r = new reader().executeofReader("SELECT title FROM note WHERE id = 2");
		// Reads the reader's private _connection field, so its state can still be checked after
		// the reader is closed.
		SqlConnection connection = ui.get<SqlConnection>(r, "_connection");
		Assert.True(r.Read());
		Assert.Equal("second note", r.GetString(0));
		Assert.False(r.Read());
		// closing the reader closes its connection, which goes back to the pool
		r.Close();
		Assert.Equal(ConnectionState.Closed, connection.State);
	}

	[Fact]
	public void bad_sql_is_rethrown_as_a_SqlException_and_logged()
	{
		// Makes sure the folder that the log is read from exists.
		Directory.CreateDirectory("Errfolder");
		Assert.Throws<SqlException>(() => new dataset().fill("SELEC title FROM note"));
		Assert.Throws<SqlException>(() => new Executer().scalar("INSERT INTO missing VALUES (1)"));
		string log = File.ReadAllText("Errfolder/err.txt");
		// The dataset entry is the class name run straight into the error text; the Executer entry
		// gives the SQL, a colon and a newline, and removing \r lets either line ending match.
		Assert.Contains("datasetSQLite Error 1: 'near \"SELEC\": syntax error'", log);
		Assert.Contains("INSERT INTO missing VALUES (1):\nSQLite Error 1: 'no such table: missing'", log.Replace("\r", ""));
	}

	[Fact]
	public void the_example_page_saves_a_posted_file_under_a_new_name()
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, "uploaded " + Guid.NewGuid());
		string name = Encoding.UTF8.GetString(new WebClient().UploadFile(ConfigurationSettings.AppSettings["UPLOADURI"], path));
		// The answer is the stored name, digits plus the upload's extension, e.g. "1234.tmp".
		Assert.Matches("^[0-9]+\\.tmp$", name);
		Assert.Equal(File.ReadAllText(path), File.ReadAllText(ui.example + "upload/" + name));
		// a page that the web server would run is not saved
		string page = Path.ChangeExtension(path, ".aspx");
		File.Move(path, page);
		// The file count is taken first so the check does not depend on earlier uploads.
		int before = Directory.GetFiles(ui.example + "upload").Length;
		Assert.Equal("上传失败", Encoding.UTF8.GetString(new WebClient().UploadFile(ConfigurationSettings.AppSettings["UPLOADURI"], page)));
		Assert.Equal(before, Directory.GetFiles(ui.example + "upload").Length);
	}

	[Fact]
	public void the_example_page_answers_a_post_without_a_file_with_the_failure_and_logs_it()
	{
		string log = ui.example + "Errfolder/err.txt";
		// A missing log counts as size 0, so any growth proves a new entry.
		long before = File.Exists(log) ? new FileInfo(log).Length : 0;
		byte[] answer = new WebClient().UploadValues(ConfigurationSettings.AppSettings["UPLOADURI"], new NameValueCollection { { "x", "1" } });
		Assert.Equal("上传失败", Encoding.UTF8.GetString(answer));
		Assert.True(new FileInfo(log).Length > before);
		Assert.Contains("文件传送器:", File.ReadAllText(log));
	}
}
