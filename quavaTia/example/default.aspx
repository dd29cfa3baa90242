<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data.SqlClient" %>
<%@ Import Namespace="quavaTia.dao" %>
<%@ Import Namespace="quavaTia.com" %>
<script runat="server">
// quavaTia's example. A POST saves its file with fileSend.UpdateFile into upload/ and answers the
// new name (fileSend.filepath), or the failure; a GET runs the dao's four calls on the table note.
void Page_Load(object sender, EventArgs e)
{
	if (Request.HttpMethod == "POST")
	{
		// the desk program's upload (WebClient.UploadFile) is no postback: hand the file to the control
		((IPostBackDataHandler)file).LoadPostData(file.UniqueID, Request.Form);
		fileSend fs = new fileSend();
		Response.Write(fs.UpdateFile(file, "upload/") ? fs.filepath : "上传失败");
		Response.End();
	}
	added.Text = new Executer().scalar("INSERT INTO note (title) VALUES ('page visit')").ToString();
	count.Text = new reader().singvalue("SELECT count(*) FROM note");
	notes.DataSource = new dataset().fill("SELECT id, title FROM note ORDER BY id");
	notes.DataBind();
	SqlDataReader r = new reader().executeofReader("SELECT title FROM note ORDER BY id DESC");
	if (r.Read())
	{
		last.Text = Server.HtmlEncode(r.GetString(0));
	}
	r.Close();
}
</script>
<html>
<head><meta charset="utf-8"><title>quavaTia</title></head>
<body>
<form runat="server" enctype="multipart/form-data">
	<p>Executer.scalar: <asp:Label id="added" runat="server" /></p>
	<p>reader.singvalue: <asp:Label id="count" runat="server" /></p>
	<p>reader.executeofReader: <asp:Label id="last" runat="server" /></p>
	<p>dataset.fill:</p>
	<asp:DataGrid id="notes" runat="server" />
	<p>fileSend.UpdateFile: <input type="file" id="file" runat="server" /> <input type="submit" value="上传" /></p>
</form>
</body>
</html>
