/*
 * Exercises upimgs.ImageHelp on pictures drawn on the fly. Each test draws solid-colour inputs
 * into its own temporary folder, runs one ImageHelp method and reads the output back to check
 * sizes, formats, return codes and where pixels changed. The return codes are 0 on success and 1
 * when the output cannot be written. Still images are inspected through System.Drawing, and GIFs
 * frame by frame through ImageSharp. Light is also used by the site tests.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using upimgs;
using Xunit;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace tests
{
	public class ImageHelpTests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so each test gets a fresh folder whose GUID
		/// name keeps runs apart. The trailing slash lets paths be formed by plain concatenation.
		/// </summary>
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "upimgs-" + Guid.NewGuid())).FullName + "/";
		ImageHelp help = new ImageHelp();

		// 画一张纯色图片
		string Draw(string name, int width, int height, Color color)
		{
			using (Bitmap b = new Bitmap(width, height))
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(color);
				b.Save(dir + name, ImageFormat.Png);
			}
			return dir + name;
		}

		// 区域内是否有像素不是 color
		static bool Changed(string path, Rectangle area, Color color)
		{
			using (Bitmap b = new Bitmap(path))
			{
				// Packed ARGB values are compared, so a pixel that differs only in alpha also
				// counts as changed. The area must lie inside the image, or GetPixel throws.
				for (int x = area.Left; x < area.Right; x++)
					for (int y = area.Top; y < area.Bottom; y++)
						if (b.GetPixel(x, y).ToArgb() != color.ToArgb())
							return true;
			}
			return false;
		}

		// 50×30 的区域内是否有白字
		internal static bool Light(ImageFrame<Rgba32> frame, int left, int top)
		{
			// Only green is tested because the backgrounds used here (black, red 255,0,0 and blue
			// 0,0,255) all have green 0, while white text has 255. Any pixel above 128 therefore
			// marks text. The block covers left to left+49 and top to top+29, and it must fit
			// inside the frame.
			for (int x = left; x < left + 50; x++)
				for (int y = top; y < top + 30; y++)
					if (frame[x, y].G > 128)
						return true;
			return false;
		}

		[Fact]
		public void validat_ext_matches_the_list_ignoring_case()
		{
			// Matching ignores case, and an empty extension or an empty list never matches.
			Assert.True(help.validat_ext(".JPG", ".gif|.jpg"));
			Assert.False(help.validat_ext(".png", ".gif|.jpg"));
			Assert.False(help.validat_ext("", ".jpg"));
			Assert.False(help.validat_ext(".jpg", ""));
		}

		[Fact]
		public void create_small_images_fits_the_box_as_jpeg()
		{
			// The scale is the smaller of the two box ratios. For 400×200, min(100/400, 80/200) =
			// 0.25 gives 100×50. For 100×300, min(1, 80/300) ≈ 0.267 gives 26.7 wide, which is
			// truncated to 26, by 80 high.
			Assert.Equal(0, help.create_small_images(Draw("wide.png", 400, 200, Color.Red), dir + "w.jpg", 100, 80, "", true));
			Assert.Equal(0, help.create_small_images(Draw("tall.png", 100, 300, Color.Red), dir + "t.jpg", 100, 80, "White", false));
			using (Image w = Image.FromFile(dir + "w.jpg"))
			using (Image t = Image.FromFile(dir + "t.jpg"))
			{
				Assert.Equal(new Size(100, 50), w.Size);
				Assert.Equal(new Size(26, 80), t.Size);
				Assert.Equal(ImageFormat.Jpeg, w.RawFormat);
			}
			// The last argument decides whether the source is deleted: true removed wide.png,
			// while false kept tall.png.
			Assert.False(File.Exists(dir + "wide.png"));
			Assert.True(File.Exists(dir + "tall.png"));
			// A missing output folder makes the method return 1 rather than throw.
			Assert.Equal(1, help.create_small_images(dir + "tall.png", dir + "none/t.jpg", 100, 80, "", false));
		}

		[Fact]
		public void Add_Water_text_writes_at_the_position()
		{
			string src = Draw("text.png", 200, 100, Color.Black);
			Assert.Equal(0, help.Add_Water_text("hello", "DejaVu Sans", 12, src, dir + "out.png", "down_right", false));
			// With down_right, the text must land in the lower-right quarter of the 200×100
			// picture and leave the upper-left quarter untouched.
			Assert.True(Changed(dir + "out.png", new Rectangle(100, 50, 100, 50), Color.Black));
			Assert.False(Changed(dir + "out.png", new Rectangle(0, 0, 100, 50), Color.Black));
			Assert.Equal(1, help.Add_Water_text("hello", "DejaVu Sans", 12, src, dir + "none/out.png", "down_right", false));
		}

		// 调用者自己的子类
		class PageHelp : ImageHelp
		{
			public int Water(string path, string water, string outPath, int lucency, string position)
			{
				return Add_Water_Pic(path, water, outPath, lucency, position, false);
			}
		}

		[Fact]
		public void Add_Water_Pic_lays_the_picture_with_its_opacity()
		{
			Assert.Equal(0, new PageHelp().Water(Draw("pic.png", 200, 100, Color.Black), Draw("water.png", 20, 10, Color.White), dir + "out.png", 50, "down_right"));
			using (Bitmap b = new Bitmap(dir + "out.png"))
			{
				// A white 20×10 mark at lucency 50 over black blends to about 127 in red. The two
				// pure-black probes, 15 pixels to the left and 10 pixels above, show that the mark
				// stays right of x 170 and below y 80.
				Assert.InRange(b.GetPixel(185, 90).R, 120, 135);
				Assert.Equal(0, b.GetPixel(170, 90).R);
				Assert.Equal(0, b.GetPixel(185, 80).R);
			}
		}

		[Fact]
		public void Gif_text_and_thumbnail_keep_every_frame()
		{
			// The test builds two 100×60 frames, red then blue, and gives the second a delay so it
			// can check that timing survives resizing.
			using (var gif = new SixLabors.ImageSharp.Image<Rgba32>(100, 60, new Rgba32(255, 0, 0)))
			{
				gif.Frames.AddFrame(new SixLabors.ImageSharp.Image<Rgba32>(100, 60, new Rgba32(0, 0, 255)).Frames.RootFrame);
				gif.Frames[1].Metadata.GetGifMetadata().FrameDelay = 30;
				gif.SaveAsGif(dir + "a.gif");
			}
			// The text goes at (0,0), and the thumbnail halves each side, so 100×60 becomes 50×30.
			help.GetGifText(dir + "a.gif", "hello", Color.White, new Font("DejaVu Sans", 12), 0, 0, dir + "text.gif");
			help.GetGifSmallTmg(dir + "a.gif", 0.5, dir + "small.gif");
			using (var text = SixLabors.ImageSharp.Image.Load<Rgba32>(dir + "text.gif"))
			using (var small = SixLabors.ImageSharp.Image.Load<Rgba32>(dir + "small.gif"))
			{
				Assert.Equal(2, text.Frames.Count);
				Assert.Equal(2, small.Frames.Count);
				Assert.Equal(50, small.Width);
				Assert.Equal(30, small.Height);
				Assert.Equal(30, small.Frames[1].Metadata.GetGifMetadata().FrameDelay);
				foreach (ImageFrame<Rgba32> frame in text.Frames)
				{
					// 红、蓝两帧上的白字
					Assert.True(Light(frame, 0, 0));
					// The lower-right block, x 50–99 and y 30–59, must stay free of text.
					Assert.False(Light(frame, 50, 30));
				}
			}
		}
	}
}
