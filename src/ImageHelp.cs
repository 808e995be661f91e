/*
 * Saves files posted to an ASP.NET page into a server directory and post-processes images with
 * GDI+: single uploads from a FileUpload or HtmlInputFile control, batch uploads read from the
 * current request's Files collection, JPEG thumbnails, and text or image watermarks. The
 * single-file methods report failure by returning a short code string such as "ext" or "dir" in
 * place of a path, and the batch methods return "dir" when the directory cannot be made, so
 * callers must test the result before treating it as a path. Extension checks go through
 * validat_ext. The batch methods join saved paths with '|' and add one to fileup_int per saved
 * file. The watermarking batch overload saves the original first, then calls GetGifText or
 * Add_Water_text on it to write a second file.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Jillzhang.GifUtility;
using System.Configuration;

namespace upimgs
{
	// ImageHelp 的摘要说明
	public class ImageHelp
	{
		/// <summary>
		/// Counts files saved by the three up_max_files overloads; it is only ever incremented, so
		/// on a reused instance it sums every batch since construction.
		/// </summary>
		private int fileup_int = 0;

		public ImageHelp()
		{ }
		/// <summary>
		/// 返回上次批量上传图片 或者文件的条数
		/// </summary>
		/// <value></value>
		/// <returns></returns>
		/// <remarks></remarks>
		public int Fileup_int
		{
			get { return fileup_int; }
		}
		/// <summary>
		/// 上传图片
		/// </summary>
		/// <param name="files">file控件名</param>
		/// <param name="maxlengs">图片大小(0:无大小限制)</param>
		/// <param name="arr_string">扩展名集合,用|号隔开</param>
		/// <param name="paths">图片地址</param>
		/// <param name="isimgs">是否判断图片</param>
		/// <returns>返回图片名</returns>
		public string fileupload(FileUpload files, int maxlengs, string arr_string, string paths, bool isimgs)
		{

			// The result is the full saved path or one of err1 (too large), err2 (no name), ext,
			// err3 (not an image), dir or err4 (no file); checks run in that order and the first
			// failure wins.
			if (files.HasFile)
			{
				int Filelengs = files.PostedFile.ContentLength;
				if (maxlengs != 0 && Filelengs > maxlengs)
				{
					//图片大小超过上传范围
					return "err1";
				}
				else
				{
					string file_name = files.FileName;//文件名称
					if (string.IsNullOrEmpty(file_name))
					{
						//文件为空
						return "err2";
					}
					else
					{
						// The extension is the text after the last dot, without the dot, so
						// arr_string for this method must read like "jpg|gif", unlike uploads and
						// up_max_files which compare Path.GetExtension output such as ".jpg". A
						// name with no dot yields the whole name as ext.
						string[] arr_ext = file_name.Split('.');//分割文件
						string ext = arr_ext[arr_ext.Length - 1];//文件扩展名
						if (!validat_ext(ext, arr_string))
						{
							//扩展名不正确
							return "ext";
						}
						else
						{
							if (isimgs == true)
							{
								// Only the major MIME part is tested: "image/png" splits into
								// "image" and "png" and passes, "application/pdf" fails.
								string Filetypes = files.PostedFile.ContentType;//文件类型
								string[] arr_types = Filetypes.Split('/');
								if (arr_types[0].ToLower() != "image")
								{
									//上传的不是图片类型
									return "err3";
								}
							}

							if (!Directory.Exists(paths))//判断目录是否存在
							{
								try
								{//不存在创建目录
									Directory.CreateDirectory(paths);
								}
								catch
								{
									//创建目录失败
									return "dir";
								}
							}
							//时间年月日 分送秒
							string s_day = DateTime.Now.ToString("yyyyMMddmmhhss") + "-" + System.Guid.NewGuid().ToString();
							//新建图片路径
							string n_images = paths + s_day + "." + ext;
							// paths is joined by plain string concatenation, so it must end with a
							// directory separator. On a clash a fresh GUID is drawn once and not
							// checked again.
							if (File.Exists(n_images))
							{
								//文件已存在
								n_images = paths + DateTime.Now.ToString("yyyyMMddmmhhss") + "-" + System.Guid.NewGuid().ToString() + "." + ext;
							}

							//开始上传
							files.SaveAs(n_images);
							return n_images;
						}
					}
				}
			}
			else
			{
				//没有上传
				return "err4";
			}
		}
		/// <summary>
		/// 新版本上传实现
		/// </summary>
		/// <param name="upfiles">文件控件名</param>
		/// <param name="maxsize">限制上传大小(0:无限制)</param>
		/// <param name="arr_string">上传文件扩展名数组：如：".jpg|.gif"</param>
		/// <param name="paths">路径</param>
		/// <param name="isupname">是否用时间随机命名</param>
		/// <param name="isexis">是否覆盖</param>
		/// <returns>返回值错误类型：maxs:超过上传范围,emp:上传不能为空,ext:没有权限上传该类型占时不能上传哦!,err:意外错误</returns>
		public string uploads(HtmlInputFile upfiles, int maxsize, string arr_string, string paths, bool isupname, bool isexis)
		{
			// Codes come back in the order emp, maxs, ext, dir, err; otherwise the full saved path
			// is returned.
			if (upfiles.Value == null || upfiles.Value == "")
			{
				//上传文件为空
				return "emp";
			}
			else
			{
				string file_name = Path.GetFileNameWithoutExtension(upfiles.PostedFile.FileName);//文件名
				// Path.GetExtension keeps the dot, e.g. "photo.JPG" gives ".JPG", so arr_string
				// must list dotted entries such as ".jpg|.gif"; validat_ext ignores case.
				string file_extension = Path.GetExtension(upfiles.PostedFile.FileName);//文件扩展名
				int file_contentLength = upfiles.PostedFile.ContentLength;//文件大小
				if (maxsize != 0)
				{//限制大小
					if (file_contentLength > maxsize)
					{
						//上传的文件大小过大
						return "maxs";
					}
				}
				if (!validat_ext(file_extension, arr_string))
				{
					//扩展名不正确
					return "ext";
				}
				else
				{
					//判断目录
					if (!Directory.Exists(paths))//判断目录是否存在
					{
						try
						{
							//创建目录
							Directory.CreateDirectory(paths);
						}
						catch
						{
							//无法创建目录
							return "dir";
						}
					}
					//随机命名模块
					Random rnd = new Random();
					string new_file_name = null;
					// With isupname the base name becomes the timestamp, a hyphen and the first
					// three digits of a random number, dropping the client's name; otherwise the
					// client's base name is kept.
					if (isupname)
					{
						//用时间做文件名
						new_file_name = DateTime.Now.ToString("yyyyMMddmmhhss") + "-" + rnd.Next().ToString().Substring(0, 3);
					}
					else
					{
						new_file_name = file_name;
					}
					string newpaths = paths + new_file_name + file_extension;
					// A clash is renamed only when isexis is false; with isexis true the upload is
					// saved to the existing path. The renamed path is not checked again.
					if (File.Exists(newpaths) && !isexis)
					{
						//文件已存在重新命名
						newpaths = paths + DateTime.Now.ToString("yyyyMMddmmhhss") + "-" + rnd.Next().ToString().Substring(0, 3) + file_extension;
					}

					try
					{
						//开始上传
						upfiles.PostedFile.SaveAs(newpaths);
					}
					catch
					{
						//意外错误
						return "err";
					}

					return newpaths;
				}
			}
		}
		/// <summary>
		/// 验证扩展名
		/// </summary>
		/// <param name="ext">扩展名</param>
		/// <param name="str">扩展名集合：如：".jpg|.gif"</param>
		/// <returns>布尔</returns>
		public bool validat_ext(string ext, string str)
		{
			// Returns true only for an exact, case-insensitive match of ext against one
			// '|'-separated entry; null or empty ext or list gives false. Entries are not trimmed,
			// so ".jpg| .gif" does not match ".gif". Example: ".PNG" against ".jpg|.png" matches
			// the second entry.
			if (ext == null || ext.Length == 0)
			{
				return false;
			}
			else
			{
				if (str == null || str.Length == 0)
				{
					return false;
				}
				else
				{
					string[] arr_ext = str.Split('|');
					for (int i = 0; i < arr_ext.Length; i++)
					{
						if (arr_ext[i].ToLower() == ext.ToLower())
							return true;
					}
					return false;
				}
			}
		}
		/// <summary>
		/// 上传多个文件
		/// </summary>
		/// <param name="maxsize">设置一张图片大小(0:无限制)</param>
		/// <param name="arr_string">扩展名集合,用|号隔开</param>
		/// <param name="paths">新图片路径</param>
		/// <param name="isupname">是否用时间命名</param>
		/// <param name="up_int">设置一次上传数量</param>
		/// <param name="isimgs">是否检测是图片</param>
		///  <param name="isexis">是否覆盖</param>
		/// <returns>返回上传的文件路径,用|号隔开</returns>
		/// <remarks></remarks>
		public string up_max_files(int maxsize, string arr_string, string paths, bool isupname, byte up_int, bool isimgs, bool isexis)
		{
			//定义StringBuilder
			StringBuilder sb_up = new StringBuilder();
			//定义命名
			string file_name = null;
			//定义扩展名
			string file_extension = null;
			//定义文件类型
			string Filetypes = null;
			//分割文件类型
			string[] arr_types;
			//文件新路径
			string new_file_name = null;
			string new_path = null;
			// A directory failure returns "dir" before any posted file is read, so the whole batch
			// is skipped.
			if (!Directory.Exists(paths))//判断目录是否存在.
			{
				try
				{//不存在创建目录.
					Directory.CreateDirectory(paths);
				}
				catch
				{
					//创建目录失败
					return "dir";
				}
			}
			Random rnd;
			//定义图片对象
			HttpPostedFile file;
			// Reads Request.Files by index from 0 to up_int - 1, so up_int must not exceed the
			// number of posted file inputs. Empty inputs are passed over, and a file failing any
			// check or its save is skipped silently, so the result may list fewer paths than
			// up_int.
			for (int i = 0; i < up_int; i++)
			{
				//图片
				file = HttpContext.Current.Request.Files[i];
				if (file.FileName == null || file.FileName == "")
				{
					//让出循环
				}
				else
				{
					if (maxsize != 0 && file.ContentLength > maxsize)
					{
						//图片大小超过上传范围
						continue;
					}
					file_name = Path.GetFileNameWithoutExtension(file.FileName);
					file_extension = Path.GetExtension(file.FileName);
					// Checks run in the order size, content type (only when isimgs), extension;
					// each failure moves on to the next file without recording anything.
					if (isimgs == true)
					{
						Filetypes = file.ContentType;
						arr_types = Filetypes.Split('/');
						if (arr_types[0].ToLower() != "image")
						{
							//上传的不是图片类型
							continue;
						}
					}
					if (!validat_ext(file_extension, arr_string))
					{
						//扩展名不正确
						continue;
					}
					//随机命名模块
					rnd = new Random();
					// The loop index is appended to the timestamp name so files of one batch saved
					// in the same second get distinct names: random digits 482 and i = 1 end the
					// name with "-4821".
					if (isupname)
					{
						//用时间做文件名
						new_file_name = DateTime.Now.ToString("yyyyMMddmmhhss") + "-" + rnd.Next().ToString().Substring(0, 3) + i.ToString();
					}
					else
					{
						new_file_name = file_name;
					}
					new_path = paths + new_file_name + file_extension;
					if (File.Exists(new_path) && !isexis)
					{
						//文件已存在重新命名
						new_path = paths + DateTime.Now.ToString("yyyyMMddmmhhss") + "-" + rnd.Next().ToString().Substring(0, 3) + file_extension;
					}

					try
					{//保存图片
						//保存图片文件
						file.SaveAs(new_path);
						//保存路径
						if (sb_up.ToString() != "")
						{
							sb_up.Append("|");
						}
						sb_up.Append(new_path);
					}
					catch
					{
						//操作失败
						continue;
					}

					//上传成功加1
					fileup_int += 1;
				}
			}
			// Returns "" when nothing was saved; fileup_int has grown by the number of paths
			// listed.
			return sb_up.ToString();
		}
		/// <summary>
		/// 上传多个文件(不验证扩展名,无扩展名时用.jpg)
		/// </summary>
		/// <param name="maxsize">设置一张图片大小(0:无限制)</param>
		/// <param name="arr_string">扩展名集合,用|号隔开</param>
		/// <param name="paths">新图片路径</param>
		/// <param name="isupname">是否用时间命名</param>
		/// <param name="up_int">设置一次上传数量</param>
		/// <param name="isimgs">是否检测是图片</param>
		/// <param name="isexis">是否覆盖</param>
		/// <param name="zz">区分重载用</param>
		/// <returns>返回上传的图片名称</returns>
		public string up_max_files(int maxsize, string arr_string, string paths, bool isupname, byte up_int, bool isimgs, bool isexis, bool zz)
		{
			//定义StringBuilder
			StringBuilder sb_up = new StringBuilder();
			//定义命名
			string file_name = null;
			//定义扩展名
			string file_extension = null;
			//定义文件类型
			string Filetypes = null;
			//分割文件类型
			string[] arr_types;
			//文件新路径
			string new_file_name = null;
			string new_path = null;
			if (!Directory.Exists(paths))//判断目录是否存在.
			{
				try
				{//不存在创建目录.
					Directory.CreateDirectory(paths);
				}
				catch
				{
					//创建目录失败
					return "dir";
				}
			}
			Random rnd;
			//定义图片对象
			HttpPostedFile file;
			for (int i = 0; i < up_int; i++)
			{
				//图片
				file = HttpContext.Current.Request.Files[i];
				if (file.FileName == null || file.FileName == "")
				{
					//让出循环
				}
				else
				{
					if (maxsize != 0 && file.ContentLength > maxsize)
					{
						//图片大小超过上传范围
						continue;
					}
					file_name = Path.GetFileNameWithoutExtension(file.FileName);
					file_extension = Path.GetExtension(file.FileName);
					// Neither the extension list nor isimgs is consulted here; a name with no
					// extension is stored as .jpg, so "scan" becomes "scan.jpg". The zz argument
					// only selects this overload.
					if (string.IsNullOrEmpty(file_extension))
					{
						file_extension = ".jpg";
					}
					Filetypes = file.ContentType;
					arr_types = Filetypes.Split('/');
					//随机命名模块
					rnd = new Random();
					if (isupname)
					{
						//用时间做文件名
						new_file_name = DateTime.Now.ToString("yyyyMMddmmhhss") + "-" + rnd.Next().ToString().Substring(0, 3) + i.ToString();
					}
					else
					{
						new_file_name = file_name;
					}
					new_path = paths + new_file_name + file_extension;
					if (File.Exists(new_path) && !isexis)
					{
						//文件已存在重新命名
						new_path = paths + DateTime.Now.ToString("yyyyMMddmmhhss") + "-" + rnd.Next().ToString().Substring(0, 3) + file_extension;
					}

					try
					{//保存图片
						//保存图片文件为原图
						file.SaveAs(new_path);
						//保存路径
						if (sb_up.ToString() != "")
						{
							sb_up.Append("|");
						}
						sb_up.Append(new_path);
					}
					catch
					{
						//操作失败
						continue;
					}

					//上传成功加1
					fileup_int += 1;
				}
			}
			return sb_up.ToString();
		}
		/// <summary>
		/// 上传多个文件带水印
		/// </summary>
		/// <param name="maxsize">设置一张图片大小(0:无限制)</param>
		/// <param name="arr_string">扩展名集合,用|号隔开</param>
		/// <param name="paths">新图片路径</param>
		/// <param name="isupname">是否用时间命名</param>
		/// <param name="up_int">设置一次上传数量</param>
		/// <param name="isimgs">是否检测是图片</param>
		/// <param name="isexis">是否覆盖</param>
		/// <param name="sy">是否生成水印</param>
		/// <returns>返回上传的图片名称</returns>
		public string up_max_files(int maxsize, string arr_string, string paths, bool isupname, byte up_int, bool isimgs, bool isexis, int sy)
		{
			//定义StringBuilder
			StringBuilder sb_up = new StringBuilder();
			//定义命名
			string file_name = null;
			//定义扩展名
			string file_extension = null;
			//定义文件类型
			string Filetypes = null;
			//分割文件类型
			string[] arr_types;
			//文件新路径
			string new_file_name = null;
			string new_path = null;
			if (!Directory.Exists(paths))//判断目录是否存在.
			{
				try
				{//不存在创建目录.
					Directory.CreateDirectory(paths);
				}
				catch
				{
					//创建目录失败
					return "dir";
				}
			}
			Random rnd;
			//定义图片对象
			HttpPostedFile file;
			for (int i = 0; i < up_int; i++)
			{
				//图片
				file = HttpContext.Current.Request.Files[i];
				if (file.FileName == null || file.FileName == "")
				{
					//让出循环
				}
				else
				{
					if (maxsize != 0 && file.ContentLength > maxsize)
					{
						//图片大小超过上传范围
						continue;
					}
					file_name = Path.GetFileNameWithoutExtension(file.FileName);
					// Lowercasing here means the saved file and its watermark copy carry a
					// lowercase extension, and "PHOTO.GIF" still takes the GIF branch below.
					file_extension = Path.GetExtension(file.FileName).ToLower();
					if (isimgs == true)
					{
						Filetypes = file.ContentType;
						arr_types = Filetypes.Split('/');
						if (arr_types[0].ToLower() != "image")
						{
							//上传的不是图片类型
							continue;
						}
					}
					if (!validat_ext(file_extension, arr_string))
					{
						//扩展名不正确
						continue;
					}
					//随机命名模块
					rnd = new Random();
					if (isupname)
					{
						//用时间做文件名
						new_file_name = DateTime.Now.ToString("yyyyMMddmmhhss") + "-" + rnd.Next().ToString().Substring(0, 3) + i.ToString();
					}
					else
					{
						new_file_name = file_name;
					}
					new_path = paths + new_file_name + file_extension;
					if (File.Exists(new_path) && !isexis)
					{
						//文件已存在重新命名
						new_path = paths + DateTime.Now.ToString("yyyyMMddmmhhss") + "-" + rnd.Next().ToString().Substring(0, 3) + file_extension;
					}

					try
					{//保存图片
						//保存图片文件
						file.SaveAs(new_path);
						//判断是否有水印
						if (sy == 1)
						{
							// ts stays 1 unless a watermark file was written; 0 makes the list
							// record the watermark copy in place of the original, which stays on
							// disk either way.
							int ts = 1;
							//水印图片路径
							string sy_path = new_path.Remove(new_path.Length - file_extension.Length) + "sy" + file_extension;
							// The watermark copy sits beside the original with "sy" before the
							// extension, e.g. "up/a.jpg" gives "up/asy.jpg". GIFs go through
							// GifHelper in white at the top-left corner; other formats go through
							// Add_Water_text at the bottom right, keeping the original. Both read
							// their text from the appSettings key "shuiying".
							try
							{
								//判断是否是gif图片
								if (file_extension == ".gif")
								{
									//加水印
									Font font = new System.Drawing.Font("宋体", 9);
									//添加gif水印文字
									GetGifText(new_path, System.Configuration.ConfigurationManager.AppSettings["shuiying"].ToString(), System.Drawing.Color.White, font, 0, 0, sy_path);
									font.Dispose();
									ts = 0;
								}
								else
								{
									// A return of 1 from Add_Water_text, a failed save, leaves ts
									// nonzero, so the original path is listed.
									ts = Add_Water_text(System.Configuration.ConfigurationManager.AppSettings["shuiying"].ToString(), "宋体", 9, new_path, sy_path, "down_right", false);
								}
							}
							catch
							{
								//加水印失败,ts 仍为1,保存原图路径
							}
							//保存水印路径
							if (sb_up.ToString() != "")
							{
								sb_up.Append("|");
							}
							if (ts == 0)
							{
								sb_up.Append(sy_path);
							}
							else
							{
								sb_up.Append(new_path);
							}
						}
						else
						{
							//保存路径
							if (sb_up.ToString() != "")
							{
								sb_up.Append("|");
							}
							sb_up.Append(new_path);
						}
					}
					catch
					{
						//操作失败
						continue;
					}

					//上传成功加1
					fileup_int += 1;
				}
			}
			return sb_up.ToString();
		}
		/// <summary>
		/// 制作缩略图
		/// </summary>
		/// <param name="SourceFile">源文件</param>
		/// <param name="strSavePathFile">保存文件</param>
		/// <param name="ThumbWidth">宽度</param>
		/// <param name="ThumbHeight">高度</param>
		/// <param name="BgColor">无背景可以选择颜色</param>
		/// <param name="issave">是否删除原图</param>
		/// <returns></returns>
		/// <remarks>少数0</remarks>
		public int create_small_images(string SourceFile, string strSavePathFile, int ThumbWidth, int ThumbHeight, string BgColor, bool issave)
		{
			//载入图片
			System.Drawing.Image OriginalImage = System.Drawing.Image.FromFile(SourceFile);
			//定义缩略图的宽度和高度
			int TargetHeight;
			int TargetWidth;
			// Limits the longer side, width by ThumbWidth for landscape and height by ThumbHeight
			// otherwise, keeping the aspect ratio: 800x600 with ThumbWidth 200 gives 200x150;
			// 300x900 with ThumbHeight 150 gives 50x150. Square images take the height branch,
			// smaller images keep their size, and integer division truncates the short side.
			if (OriginalImage.Width > OriginalImage.Height)
			{
				if (OriginalImage.Width > ThumbWidth)
				{
					TargetWidth = ThumbWidth;
					TargetHeight = OriginalImage.Height * ThumbWidth / OriginalImage.Width;
				}
				else
				{
					TargetWidth = OriginalImage.Width;
					TargetHeight = OriginalImage.Height;
				}
			}
			else
			{
				if (OriginalImage.Height > ThumbHeight)
				{
					TargetWidth = OriginalImage.Width * ThumbHeight / OriginalImage.Height;
					TargetHeight = ThumbHeight;
				}
				else
				{
					TargetWidth = OriginalImage.Width;
					TargetHeight = OriginalImage.Height;
				}
			}
			Bitmap TargetImage = new Bitmap(TargetWidth, TargetHeight);

			Graphics Graphic = Graphics.FromImage(TargetImage);

			System.Drawing.Color color;
			// An empty BgColor leaves a transparent canvas; otherwise the value is looked up as a
			// known color name such as "White".
			if (string.IsNullOrEmpty(BgColor))
				color = System.Drawing.Color.Transparent;
			else
				color = System.Drawing.Color.FromName(BgColor);//背景颜色
			Graphic.Clear(color); // 清除画布，背景设置为透明了


			Graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;//设置高品质插值法
			Graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;//设置高品质插值法
			//重新绘制图像
			Graphic.DrawImage(OriginalImage, new Rectangle(0, 0, TargetWidth, TargetHeight), new Rectangle(0, 0, OriginalImage.Width, OriginalImage.Height), GraphicsUnit.Pixel);

			// Only saving and deleting are guarded: a save or delete failure returns 1, while
			// exceptions from loading or drawing above reach the caller. OriginalImage must be
			// disposed before File.Delete because Image.FromFile keeps the source open. The
			// thumbnail is always JPEG, whatever extension strSavePathFile has.
			try
			{
				//保存缩略图，并检测是否保存成功
				TargetImage.Save(strSavePathFile, ImageFormat.Jpeg);//缩略图
				Graphic.Dispose();
				TargetImage.Dispose();
				OriginalImage.Dispose();

				if (issave == true)
				{
					File.Delete(SourceFile);//删除原始图片文件(是否删除原图)
				}
			}
			catch
			{
				//失败
				return 1;
			}
			return 0;
		}
		/// <summary>
		/// gif添加水印文字
		/// </summary>
		/// <param name="gifFilePath">图片路径</param>
		/// <param name="text">水印文字</param>
		/// <param name="textForceColor">文字颜色</param>
		/// <param name="font">文字字体样式</param>
		/// <param name="x">开始X坐标位置</param>
		/// <param name="y">开始y坐标位置</param>
		/// <param name="outputPath">输出路径</param>
		public void GetGifText(string gifFilePath, string text, Color textForceColor, Font font, float x, float y, string outputPath)
		{
			// Delegates to GifHelper.WaterMark with the same arguments; its exceptions reach the
			// caller, which in up_max_files is a catch that keeps ts at 1.
			GifHelper.WaterMark(gifFilePath, text, textForceColor, font, x, y, outputPath);
		}
		/// <summary>
		/// 生成缩略图
		/// </summary>
		/// <param name="gifFilePath">路径</param>
		/// <param name="rate">比例</param>
		/// <param name="outputPath">输出路径</param>
		public void GetGifSmallTmg(string gifFilePath, double rate, string outputPath)
		{
			// Delegates to GifHelper.GetThumbnail with the scale rate unchanged.
			GifHelper.GetThumbnail(gifFilePath, rate, outputPath);
		}
		/// <summary>
		/// 放置水印文字
		/// </summary>
		/// <param name="str">要写入的水印文字</param>
		/// <param name="strFamily">字体的类型</param>
		/// <param name="strSize">字体的大小</param>
		/// <param name="Path">原始图片</param>
		/// <param name="OutPath">保存的图片</param>
		/// <param name="Position">文字要显示的位置，在右下角用down_right或者是右上角top_rigth</param>
		/// <returns></returns>
		/// <remarks></remarks>
		public int Add_Water_text(string str, string strFamily, int strSize, string Path, string OutPath, string Position, bool issave)
		{
			System.Drawing.Image image = System.Drawing.Image.FromFile(Path);
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);

			g.DrawImage(image, 0, 0, image.Width, image.Height);

			System.Drawing.StringFormat strft = new System.Drawing.StringFormat();
			// Position sets the alignment of the text inside a rectangle covering the whole image,
			// so the text touches the chosen edges with no margin; an unrecognised value keeps
			// StringFormat's default near/near alignment, the top left. The top-right value is
			// spelled "top_rigth".
			switch (Position)
			{
				case "top_left":
					strft.Alignment = StringAlignment.Near;
					strft.LineAlignment = StringAlignment.Near;
					break;
				case "top_middle":
					strft.Alignment = StringAlignment.Center;
					strft.LineAlignment = StringAlignment.Near;
					break;
				case "top_rigth":
					strft.Alignment = StringAlignment.Far;
					strft.LineAlignment = StringAlignment.Near;
					break;
				case "middle_left":
					strft.Alignment = StringAlignment.Near;
					strft.LineAlignment = StringAlignment.Center;
					break;
				case "middle_middle":
					strft.Alignment = StringAlignment.Center;
					strft.LineAlignment = StringAlignment.Center;
					break;
				case "middle_right":
					strft.Alignment = StringAlignment.Far;
					strft.LineAlignment = StringAlignment.Center;
					break;
				case "down_left":
					strft.Alignment = StringAlignment.Near;
					strft.LineAlignment = StringAlignment.Far;
					break;
				case "down_middle":
					strft.Alignment = StringAlignment.Center;
					strft.LineAlignment = StringAlignment.Far;
					break;
				case "down_right":
					strft.Alignment = StringAlignment.Far;
					strft.LineAlignment = StringAlignment.Far;
					break;
			}
			Font drawFont = new System.Drawing.Font(strFamily, strSize);

			// The text is always drawn in white.
			System.Drawing.Brush drawBrush = new SolidBrush(System.Drawing.Color.White);

			g.DrawString(str, drawFont, drawBrush, new Rectangle(0, 0, image.Width, image.Height), strft);
			drawFont.Dispose();
			drawBrush.Dispose();
			strft.Dispose();

			try
			{
				// The source image is disposed before File.Delete because Image.FromFile holds the
				// file open; for the same reason an OutPath equal to Path makes the save throw,
				// returning 1. Returns 0 on success and 1 if saving or deleting throws; load and
				// draw errors propagate.
				g.Dispose();
				image.Save(OutPath);
				image.Dispose();

				if (issave == true)
				{
					File.Delete(Path);// 删除原图
				}
			}
			catch
			{
				//失败
				return 1;
			}
			return 0;
		}
		/// <summary>
		/// 放置水印图片
		/// </summary>
		/// <param name="Path">原始图片</param>
		/// <param name="PathWater">水印图片</param>
		/// <param name="OutPath">输出图片名称</param>
		/// <param name="LucencyPercent">透明度0-100</param>
		/// <param name="Position">放置的位置</param>
		/// <param name="issave">是否删除原图</param>
		/// <returns></returns>
		/// <remarks>少数0</remarks>
		protected int Add_Water_Pic(string Path, string PathWater, string OutPath, int LucencyPercent, string Position, bool issave)
		{
			System.Drawing.Image image = System.Drawing.Image.FromFile(Path);
			System.Drawing.Image copyImage = System.Drawing.Image.FromFile(PathWater);
			Graphics g = Graphics.FromImage(image);
			int xpos = 0;
			int ypos = 0;
			// Positions keep a 5-pixel margin from the named edges and centre on the others: an
			// 800x600 image with a 100x50 watermark at down_right gives xpos 695, ypos 545. An
			// unknown Position leaves 0,0, and a watermark larger than the image gives negative
			// offsets whose overhang is clipped.
			switch (Position)
			{
				case "top_left":
					xpos = 5;
					ypos = 5;
					break;
				case "top_middle":
					xpos = (image.Width - copyImage.Width) / 2;
					ypos = 5;
					break;
				case "top_rigth":
					xpos = image.Width - copyImage.Width - 5;
					ypos = 5;
					break;
				case "middle_left":
					xpos = 5;
					ypos = (image.Height - copyImage.Height) / 2;
					break;
				case "middle_middle":
					xpos = (image.Width - copyImage.Width) / 2;
					ypos = (image.Height - copyImage.Height) / 2;
					break;
				case "middle_right":
					xpos = image.Width - copyImage.Width - 5;
					ypos = (image.Height - copyImage.Height) / 2;
					break;
				case "down_left":
					xpos = 5;
					ypos = image.Height - copyImage.Height - 5;
					break;
				case "down_middle":
					xpos = (image.Width - copyImage.Width) / 2;
					ypos = image.Height - copyImage.Height - 5;
					break;
				case "down_right":
					xpos = image.Width - copyImage.Width - 5;
					ypos = image.Height - copyImage.Height - 5;
					break;
			}
			Rectangle r = new System.Drawing.Rectangle(xpos, ypos,
			copyImage.Width, copyImage.Height);
			// An identity matrix apart from the alpha scale: LucencyPercent 60 multiplies each
			// watermark pixel's alpha by 0.6, 100 leaves it as drawn and 0 hides it. Dividing by
			// 100f keeps the fraction that integer division would truncate to 0.
			float[][] matrixItems = {
			  new float[] {1, 0, 0, 0, 0},
			  new float[] {0, 1, 0, 0, 0},
			  new float[] {0, 0, 1, 0, 0},
			  new float[]{0, 0, 0, LucencyPercent/ 100f, 0},
			  new float[] {0, 0, 0, 0, 1}};
			ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
			  matrixItems);
			ImageAttributes imageAtt = new System.Drawing.Imaging.ImageAttributes();
			imageAtt.SetColorMatrix(colorMatrix,
			ColorMatrixFlag.Default,
			ColorAdjustType.Bitmap);
			g.DrawImage(copyImage, r, 0, 0, copyImage.Width, copyImage.Height,
			  GraphicsUnit.Pixel, imageAtt);
			copyImage.Dispose();
			imageAtt.Dispose();

			// Same cleanup order and 0/1 result as Add_Water_text; the watermark image and
			// attributes are released right after drawing.
			try
			{
				g.Dispose();
				image.Save(OutPath);
				image.Dispose();

				if (issave == true)
				{
					File.Delete(Path);// 删除原图
				}
			}
			catch
			{
				//失败
				return 1;
			}
			return 0;
		}
	}
}
