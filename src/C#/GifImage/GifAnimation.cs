/*
 * Encodes a list of bitmaps as an animated GIF89a stream. The constructor takes the screen size
 * from the first image and keeps one control object, whose delay is written for every frame. Save
 * writes a fixed 125-colour palette and an optional loop extension. It then writes each frame,
 * with its pixels snapped to that palette and stored as uncompressed LZW codes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace GifImage
{
    public class GraphicControlExt
    {
        public static GraphicControlExt Default = new GraphicControlExt();
        public short Delay = 10; //单位 1/100 秒
    }

    public class ApplicationExt
    {
        public static ApplicationExt Default = new ApplicationExt();
        public short Loops = 0; //0 即无限循环
    }

    public class GifAnimation
    {
        public ApplicationExt Application;
        public bool UseGlobalColorTableOnly;
        public Size Screen;
        GraphicControlExt control;
        List<Bitmap> frames = new List<Bitmap>();

        public GifAnimation(Image img, GraphicControlExt control)
        {
            Screen = img.Size;
            this.control = control;
            AddFrame(img);
        }

        public void AddFrame(Image img)
        {
            frames.Add(new Bitmap(img)); //保存副本
        }

        public void Save(Stream stream)
        {
            BinaryWriter w = new BinaryWriter(stream);
            w.Write("GIF89a".ToCharArray());
            w.Write((short)Screen.Width);
            w.Write((short)Screen.Height);
            // Packed byte 0xF6 sets the global table flag and size 6, meaning 2^(6+1)=128 entries
            // of 3 bytes, hence 384. The two zeros are background index and aspect ratio.
            w.Write(new byte[] { 0xF6, 0, 0 });
            //5x5x5色立方，共128项
            byte[] table = new byte[384];
            for (int i = 0; i < 375; i++)
            {
                // Entry i/3 takes its base-5 digit for component i%3, with red as the most
                // significant digit. For example, entry 7 gives R=0, G=1, B=2, which scale to 0,
                // 63, 127.
                table[i] = (byte)(i / 3 / (int)Math.Pow(5, 2 - i % 3) % 5 * 255 / 4);
            }
            w.Write(table);
            if (Application != null)
            {
                w.Write(new byte[] { 0x21, 0xFF, 11 });
                w.Write("NETSCAPE2.0".ToCharArray());
                w.Write(new byte[] { 3, 1 });
                w.Write(Application.Loops);
                w.Write((byte)0);
            }
            foreach (Bitmap bmp in frames)
            {
                w.Write(new byte[] { 0x21, 0xF9, 4, 4 });
                w.Write(control.Delay);
                w.Write(new byte[] { 0, 0, 0x2C, 0, 0, 0, 0 });
                w.Write((short)bmp.Width);
                w.Write((short)bmp.Height);
                w.Write((byte)(UseGlobalColorTableOnly ? 0 : 0x86));
                w.Write(table, 0, UseGlobalColorTableOnly ? 0 : 384); //局部颜色表
                w.Write((byte)7);
                //不压缩，每段先写清除码
                int n = bmp.Width * bmp.Height;
                for (int i = 0; i < n; i++)
                {
                    if (i % 126 == 0)
                    {
                        // Each sub-block holds a clear code plus up to 126 indices. Clearing this
                        // often keeps the decoder's codes at 8 bits, so one byte per pixel decodes
                        // correctly.
                        w.Write(new byte[] { (byte)(Math.Min(126, n - i) + 1), 128 });
                    }
                    Color c = bmp.GetPixel(i % bmp.Width, i / bmp.Width);
                    // (v+32)/64 rounds 0–255 to 0–4 (100 becomes 2), giving the same r*25+g*5+b
                    // index as the table.
                    w.Write((byte)((c.R + 32) / 64 * 25 + (c.G + 32) / 64 * 5 + (c.B + 32) / 64));
                }
                // A sub-block holding end code 129, then the block terminator.
                w.Write(new byte[] { 1, 129, 0 });
            }
            w.Write((byte)0x3B);
            w.Flush();
        }
    }
}
