/*
 * Draws a text string centered on a 100x100 bitmap, then redraws the bitmap 35 more times, adding
 * each redraw as a frame of a looping GIF animation saved to Out.gif. Each redraw rotates the
 * string 10 degrees further around the center and moves two words. One bitmap and one Graphics are
 * reused: they are cleared before each redraw.
 */
using System;

namespace ConsoleApplication1
{
    class Program
    {
        static void Main(string[] args)
        {
            System.IO.FileStream file = new System.IO.FileStream("Out.gif", System.IO.FileMode.Create);

            System.Drawing.Bitmap img = new System.Drawing.Bitmap(100, 100);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(img);
            System.Drawing.Font f = new System.Drawing.Font("arial", 11);
            System.Drawing.Brush b = System.Drawing.Brushes.Blue;
            string s = "Rotate text animation!";
            System.Drawing.SizeF sz = g.MeasureString(s, f);
            g.Clear(System.Drawing.Color.WhiteSmoke);
            // Subtracting half the measured size from 50 centers the text on (50, 50); a width of
            // 150 gives x = -25.
            g.DrawString(s, f, b, 50 - sz.Width / 2, 50 - sz.Height / 2); //绘制在中心
            g.Flush();

            //创建动画，第一帧即原图像(img)
            GifImage.GifAnimation anim = new GifImage.GifAnimation(img, GifImage.GraphicControlExt.Default);
            anim.Application = GifImage.ApplicationExt.Default;  //设置串流播放
            anim.UseGlobalColorTableOnly = true;

            //形成中心旋转的Loop动画…
            for (int i = 1; i < 36; i++)
            {
                g.Clear(System.Drawing.Color.WhiteSmoke);
                //1.设置旋转轴为(50, 50)..
                g.TranslateTransform(50, 50);
                //2.旋转..
                g.RotateTransform(10 * i);
                // The origin is now (50, 50), so offsetting by half the text size centers it on
                // the rotation axis.
                g.DrawString(s, f, b, sz.Width / -2, sz.Height / -2); //绘制方式较特殊…
                //3.恢复旋转状态
                g.ResetTransform();
                // Hello moves 4 pixels right per frame, from x = -46 when i is 1 to x = 90 when i
                // is 35.
                g.DrawString("Hello", f, System.Drawing.Brushes.Red, -50 + (i * 4), 20);
                g.DrawString("Yeah", f, System.Drawing.Brushes.Orange, 60, -20 + (i * 4));
                g.Flush();

                anim.AddFrame(img);  //每次加入当前绘制图像
            }
            f.Dispose();
            g.Dispose();
            img.Dispose();


            anim.Save(file);
            
            file.Close();
            Console.WriteLine(anim.Screen.Width + "x" + anim.Screen.Height);
        }
    }
}
