// Stand-in for the Jillzhang.GifUtility library, which no package registry serves:
// only the two members that upimgs.ImageHelp calls, written from those callers.
// Mono's libgdiplus cannot write a GIF of several frames, so the frames are
// handled by SixLabors.ImageSharp 2.1.13; the text is drawn by System.Drawing.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;

namespace Jillzhang.GifUtility
{
	public class GifHelper
	{
		// 在每一帧的 (x, y) 处写上文字
		public static void WaterMark(string gifFilePath, string text, System.Drawing.Color textForceColor, Font font, float x, float y, string outputPath)
		{
			using (Image<Rgba32> gif = SixLabors.ImageSharp.Image.Load<Rgba32>(gifFilePath))
			using (Bitmap layer = new Bitmap(gif.Width, gif.Height))
			using (MemoryStream png = new MemoryStream())
			{
				using (Graphics g = Graphics.FromImage(layer))
				using (Brush brush = new SolidBrush(textForceColor))
				{
					g.DrawString(text, font, brush, x, y);
				}
				layer.Save(png, ImageFormat.Png);
				png.Position = 0;
				using (Image<Rgba32> overlay = SixLabors.ImageSharp.Image.Load<Rgba32>(png))
				{
					gif.Mutate(c => c.DrawImage(overlay, 1f));
				}
				gif.SaveAsGif(outputPath);
			}
		}

		// 每一帧按 rate 缩放
		public static void GetThumbnail(string gifFilePath, double rate, string outputPath)
		{
			using (Image<Rgba32> gif = SixLabors.ImageSharp.Image.Load<Rgba32>(gifFilePath))
			{
				gif.Mutate(c => c.Resize((int)(gif.Width * rate), (int)(gif.Height * rate)));
				gif.SaveAsGif(outputPath);
			}
		}
	}
}
