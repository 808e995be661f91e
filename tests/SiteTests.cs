/*
 * Runs the site in web/ as a real process and drives its upload form over HTTP. Site is shared by
 * every SiteTests test as a class fixture. It links the site folder under a dotted temporary path,
 * starts it on port 8180, waits until the home page answers, and stops it in Dispose. Post replays
 * the page's hidden state fields together with files and a button name, then returns the text of
 * the Result and Saved labels. Each test checks that text: saved paths, error codes and counts of
 * saved files.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace tests
{
	// web/start 启动的站点
	public class Site : IDisposable
	{
		public const string Url = "http://127.0.0.1:8180/";
		// 路径里带点的站点目录
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "www.upimgs.test");
		public readonly HttpClient Http = new HttpClient();
		Process start;

		public Site()
		{
			// The web folder sits four levels above the test output directory. With -sfn, a link
			// left by an earlier run is replaced rather than a new link being nested inside it.
			Process.Start("ln", "-sfn " + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../web")) + " " + Folder).WaitForExit();
			start = Process.Start("sh", Folder + "/start 8180");
			// The loop polls once a second for up to 180 tries and stops early if the start script
			// exits. If neither happens, the constructor returns anyway and the tests fail on
			// their first request.
			for (int i = 0; i < 180 && !start.HasExited; i++)
			{
				try
				{
					Http.GetStringAsync(Url).Wait();
					return;
				}
				catch
				{
					Thread.Sleep(1000);
				}
			}
		}

		public void Dispose()
		{
			// The start script is killed by its process id, and the fixture then waits until it
			// has exited.
			Process.Start("kill", start.Id.ToString()).WaitForExit();
			start.WaitForExit();
		}
	}

	public class SiteTests : IClassFixture<Site>
	{
		Site site;

		public SiteTests(Site site)
		{
			this.site = site;
		}

		// 像浏览器一样提交表单：返回 Result 和 Saved 两个标签的文字
		string[] Post(string button, params (string field, string file, byte[] data, string type)[] files)
		{
			string page = site.Http.GetStringAsync(Site.Url).Result;
			MultipartFormDataContent form = new MultipartFormDataContent();
			// Every hidden double-underscore field, which holds the form's postback state, is
			// copied so the post carries what a browser would send back.
			foreach (Match m in Regex.Matches(page, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
				form.Add(new StringContent(m.Groups[2].Value), m.Groups[1].Value);
			foreach (var f in files)
			{
				ByteArrayContent content = new ByteArrayContent(f.data);
				content.Headers.ContentType = new MediaTypeHeaderValue(f.type);
				form.Add(content, f.field, f.file);
			}
			// The field name is the button name with the suffix Button, which selects the action
			// the test means.
			form.Add(new StringContent(button), button + "Button");
			string answer = site.Http.PostAsync(Site.Url, form).Result.Content.ReadAsStringAsync().Result;
			// If the labels are missing, for example on an error page, the test fails with the
			// whole response as its message.
			Match result = Regex.Match(answer, "id=\"Result\">([^<]*)</span> <span id=\"Saved\">([^<]*)<");
			Assert.True(result.Success, answer);
			return new[] { result.Groups[1].Value, result.Groups[2].Value };
		}

		static byte[] Picture(ImageFormat format)
		{
			using (Bitmap b = new Bitmap(120, 60))
			using (Graphics g = Graphics.FromImage(b))
			using (MemoryStream stream = new MemoryStream())
			{
				g.Clear(Color.Black);
				b.Save(stream, format);
				return stream.ToArray();
			}
		}

		[Fact]
		public void fileupload_saves_or_answers_its_error()
		{
			byte[] data = Picture(ImageFormat.Jpeg);
			string path = Post("Fileupload", ("Upload1", "a.jpg", data, "image/jpeg"))[0];
			// The saved path is reported under the linked folder, and the file holds exactly the
			// posted bytes.
			Assert.StartsWith(site.Folder + "/upload/", path);
			Assert.Equal(data, File.ReadAllBytes(path));
			// A .txt name is refused with ext even though its content type says JPEG, and posting
			// no file at all gives err4.
			Assert.Equal("ext", Post("Fileupload", ("Upload1", "a.txt", data, "image/jpeg"))[0]);
			Assert.Equal("err4", Post("Fileupload")[0]);
		}

		[Fact]
		public void uploads_saves_or_answers_its_error()
		{
			// Zero bytes are not a real image, yet the test expects them to be saved unchanged
			// under a .png name.
			byte[] data = new byte[100];
			string path = Post("Uploads", ("Upload2", "b.png", data, "image/png"))[0];
			Assert.EndsWith(".png", path);
			Assert.Equal(data, File.ReadAllBytes(path));
			Assert.Equal("emp", Post("Uploads")[0]);
			// A 100-byte file passes while a 100001-byte file is answered with maxs, so the size
			// limit lies between them.
			Assert.Equal("maxs", Post("Uploads", ("Upload2", "b.png", new byte[100001], "image/png"))[0]);
		}

		[Fact]
		public void up_max_files_skips_what_is_not_an_allowed_image()
		{
			byte[] data = new byte[200];
			// Only c.jpg has both an allowed extension and an image content type. c.gif fails on
			// its type and c.txt on its extension, so Saved counts 1.
			string[] answer = Post("Files", ("more1", "c.gif", data, "text/plain"), ("more2", "c.jpg", data, "image/jpeg"), ("more3", "c.txt", data, "image/jpeg"));
			Assert.EndsWith(".jpg", answer[0]);
			Assert.Equal(data, File.ReadAllBytes(answer[0]));
			Assert.Equal("1", answer[1]);
		}

		[Fact]
		public void up_max_files_zz_gives_jpg_to_a_file_without_extension()
		{
			byte[] data = new byte[300];
			// A name without an extension is saved with .jpg even though its type is text/plain.
			string[] answer = Post("Zz", ("more1", "d", data, "text/plain"));
			Assert.EndsWith(".jpg", answer[0]);
			Assert.Equal(data, File.ReadAllBytes(answer[0]));
			Assert.Equal("1", answer[1]);
		}

		[Fact]
		public void up_max_files_sy_answers_the_watermarked_copies()
		{
			string[] answer = Post("Sy", ("more1", "e.jpg", Picture(ImageFormat.Jpeg), "image/jpeg"), ("more2", "e.gif", Picture(ImageFormat.Gif), "image/gif"));
			// Result lists the watermarked copies joined by |, in upload order.
			string[] paths = answer[0].Split('|');
			Assert.Equal("2", answer[1]);
			Assert.StartsWith(site.Folder + "/upload/", paths[0]);
			Assert.EndsWith("sy.jpg", paths[0]);
			Assert.EndsWith("sy.gif", paths[1]);
			using (var jpg = SixLabors.ImageSharp.Image.Load<Rgba32>(paths[0]))
			using (var gif = SixLabors.ImageSharp.Image.Load<Rgba32>(paths[1]))
			{
				// The 120×60 JPEG must show light text in its lower-right block (x 70–119, y
				// 30–59), and the GIF in its upper-left block.
				Assert.True(ImageHelpTests.Light(jpg.Frames.RootFrame, 70, 30));
				Assert.True(ImageHelpTests.Light(gif.Frames.RootFrame, 0, 0));
			}
		}
	}
}
