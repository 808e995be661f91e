<%@ Page Language="C#" %>
<%@ Import Namespace="upimgs" %>
<script runat="server">
	// 上传目录
	string Folder
	{
		get { return Server.MapPath("~/upload") + "/"; }
	}

	byte Count
	{
		get { return (byte)Request.Files.Count; }
	}

	void Fileupload_Click(object sender, EventArgs e)
	{
		Result.Text = new ImageHelp().fileupload(Upload1, 100000, "jpg|gif|png", Folder, true);
	}

	void Uploads_Click(object sender, EventArgs e)
	{
		Result.Text = new ImageHelp().uploads(Upload2, 100000, ".jpg|.gif|.png", Folder, true, false);
	}

	void Files_Click(object sender, EventArgs e)
	{
		ImageHelp help = new ImageHelp();
		Result.Text = help.up_max_files(100000, ".jpg|.gif|.png", Folder, true, Count, true, false);
		Saved.Text = help.Fileup_int.ToString();
	}

	void Zz_Click(object sender, EventArgs e)
	{
		ImageHelp help = new ImageHelp();
		Result.Text = help.up_max_files(100000, ".jpg|.gif|.png", Folder, true, Count, true, false, true);
		Saved.Text = help.Fileup_int.ToString();
	}

	void Sy_Click(object sender, EventArgs e)
	{
		ImageHelp help = new ImageHelp();
		Result.Text = help.up_max_files(100000, ".jpg|.gif|.png", Folder, true, Count, true, false, 1);
		Saved.Text = help.Fileup_int.ToString();
	}
</script>
<!DOCTYPE html>
<html>
<head>
	<title>upimgs</title>
</head>
<body>
	<form runat="server" enctype="multipart/form-data">
		<p>asp:FileUpload <asp:FileUpload ID="Upload1" runat="server" /></p>
		<p>input file <input type="file" ID="Upload2" runat="server" /></p>
		<p>
			<input type="file" name="more1" />
			<input type="file" name="more2" />
			<input type="file" name="more3" />
		</p>
		<p>
			<asp:Button ID="FileuploadButton" runat="server" Text="fileupload" OnClick="Fileupload_Click" />
			<asp:Button ID="UploadsButton" runat="server" Text="uploads" OnClick="Uploads_Click" />
			<asp:Button ID="FilesButton" runat="server" Text="up_max_files" OnClick="Files_Click" />
			<asp:Button ID="ZzButton" runat="server" Text="up_max_files zz" OnClick="Zz_Click" />
			<asp:Button ID="SyButton" runat="server" Text="up_max_files sy" OnClick="Sy_Click" />
		</p>
		<p><asp:Label ID="Result" runat="server" /> <asp:Label ID="Saved" runat="server" /></p>
	</form>
</body>
</html>
