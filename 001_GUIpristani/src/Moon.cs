/*
 * Keeps one landing session with a remote server: the constructor requests "start" and refresh
 * requests a state page carrying three thrust flags, and both read the line-based reply into
 * position, velocity, fuel and the solid ground segment. A reply of fewer than four lines ends the
 * session by setting state from its first line. paint draws these values, turning the server's
 * upward Y into screen coordinates through scaledPoint, while scaledPointMoved adds
 * lander-relative offsets in world units before scaling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;

namespace GUI_pristani
{
    class Moon
    {
        public int ID { get; private set; }
        public float X { get; private set; }
        public float Y { get; private set; }
        public float Vx { get; private set; }
        public float Vy { get; private set; }
        public float P { get; private set; }
        /// <summary>
        /// Fuel from the start reply; refresh never changes it, and paint divides the current fuel
        /// by it for the gauge.
        /// </summary>
        public float maxP { get; private set; }
        /// <summary>
        /// L and R are the world x values where the solid white ground segment begins and ends.
        /// </summary>
        public float L { get; private set; }
        public float R { get; private set; }

        public string uri { get; private set; }

        /// <summary>
        /// Added to world coordinates before scaling; it stays at (0, 0) here.
        /// </summary>
        Point offset { get; set; }
        /// <summary>
        /// Pixels per world unit, also applied to the sizes of the image and the flame rectangles.
        /// </summary>
        float scale { get; set; }
        
        public bool up { get; private set; }
        public bool left { get; private set; }
        public bool right { get; private set; }

        /// <summary>
        /// 0 while running; refresh sets it to 1 or 2 when an end reply arrives.
        /// </summary>
        public int state { get; private set; }

        public Moon(string uri)
        {
            offset = new Point(0, 0);
            scale = 3;

            // Page names are appended straight to the address, so it needs a trailing slash.
            if (!uri.EndsWith("/"))
                uri += "/";

            this.uri = uri;

            // Reply lines: 0 the ID, 1 "x y", 2 "vx vy", 3 fuel, 4 "l r"; the invariant culture
            // makes a dot decimal separator parse on any locale.
            string[] result = request("start");
            ID = int.Parse(result[0]);

            string[] position = result[1].Split(' ');
            X = float.Parse(position[0], System.Globalization.CultureInfo.InvariantCulture);
            Y = float.Parse(position[1], System.Globalization.CultureInfo.InvariantCulture);
            position = result[2].Split(' ');
            Vx = float.Parse(position[0], System.Globalization.CultureInfo.InvariantCulture);
            Vy = float.Parse(position[1], System.Globalization.CultureInfo.InvariantCulture);

            P = float.Parse(result[3], System.Globalization.CultureInfo.InvariantCulture);
            maxP = P;

            position = result[4].Split(' ');
            L = float.Parse(position[0], System.Globalization.CultureInfo.InvariantCulture);
            R = float.Parse(position[1], System.Globalization.CultureInfo.InvariantCulture);
        }

        public void refresh(bool up, bool left, bool right)
        {
            this.up = up;
            this.left = left;
            this.right = right;

            // Each flag goes into the query as 1 or 0, together with the session ID from the last
            // reply.
            string[] result = request("stav?id=" + ID + "&nahoru=" + (up ? "1" : "0") + "&doleva=" + (left ? "1" : "0") + "&doprava=" + (right ? "1" : "0"));

            // Fewer than four lines counts as an end message, and its first line's prefix picks
            // state 1 or 2; any other text leaves state at 0, so the timer keeps ticking.
            if (result.Count() < 4)
            {
                if (result[0].StartsWith("Zdar"))
                {
                    state = 1;
                }

                if (result[0].StartsWith("Krach"))
                {
                    state = 2;
                }
            }
            else
            {
                // The ID is reread on every full reply, so the next request uses whatever ID the
                // server last sent.
                ID = int.Parse(result[0]);

                string[] position = result[1].Split(' ');
                X = float.Parse(position[0], System.Globalization.CultureInfo.InvariantCulture);
                Y = float.Parse(position[1], System.Globalization.CultureInfo.InvariantCulture);
                position = result[2].Split(' ');
                Vx = float.Parse(position[0], System.Globalization.CultureInfo.InvariantCulture);
                Vy = float.Parse(position[1], System.Globalization.CultureInfo.InvariantCulture);

                P = float.Parse(result[3], System.Globalization.CultureInfo.InvariantCulture);

                position = result[4].Split(' ');
                L = float.Parse(position[0], System.Globalization.CultureInfo.InvariantCulture);
                R = float.Parse(position[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        private string[] request(string page)
        {
            List<string> response = new List<string>();

            var request = (HttpWebRequest)WebRequest.Create(uri + page);
            
            // Accepts a gzip body and has the request decompress it, so the reader sees plain
            // text.
            request.AutomaticDecompression = DecompressionMethods.GZip;

            using (var rawResponse = request.GetResponse())
            {
                using (var stream = rawResponse.GetResponseStream())
                {
                    using (var reader = new System.IO.StreamReader(stream))
                    {
                        // Each line of the body becomes one array element.
                        while (!reader.EndOfStream)
                        {
                            response.Add(reader.ReadLine());
                        }
                    }
                }
            }
            
            return response.ToArray();
        }

        public void paint(Graphics g, int height, int width)
        {
            Image moon = Properties.Resources.image;

            Pen linePen = new Pen(Color.Gray, 2);
            linePen.DashPattern = new float[] { 1, 1 };
            Pen houskaPen = new Pen(Color.White, 2);


            // Ground at world y 0: dashed gray from x -1000 to L and from R to 1000, solid white
            // from L to R.
            g.DrawLine(linePen, scaledPoint(new PointF(-1000, 0), height), scaledPoint(new PointF(L, 0), height));
            g.DrawLine(linePen, scaledPoint(new PointF(1000, 0), height), scaledPoint(new PointF(R, 0), height));
            g.DrawLine(houskaPen, scaledPoint(new PointF(L, 0), height), scaledPoint(new PointF(R, 0), height));


            // The (-10, -10) move and the 20 * scale size centre a 20-unit square on (X, Y); at
            // scale 3 it is 60 pixels wide.
            g.DrawImage(moon, new RectangleF(scaledPointMoved(new PointF(X, Y), height, new PointF(-10, -10)), new SizeF(20 * scale, 20 * scale)));
            // Every paint gets a new copy of the resource image and new pens, so they are
            // disposed once drawn; the brushes are the shared system ones.
            moon.Dispose();

            // The right flag draws from x -15 to -7, past the image's left edge at -10, and the
            // left flag from 7 to 15 on the other side; up draws a 5 by 8 block starting 8 units
            // below the centre on screen.
            if (right)
            {
                g.FillRectangle(Brushes.Red, new RectangleF(scaledPointMoved(new PointF(X, Y), height, new PointF(-15, 3)), new SizeF(8 * scale, 3 * scale)));
            }
            if (left)
            {
                g.FillRectangle(Brushes.Red, new RectangleF(scaledPointMoved(new PointF(X, Y), height, new PointF(7, 3)), new SizeF(8 * scale, 3 * scale)));
            }
            if (up)
            {
                g.FillRectangle(Brushes.Red, new RectangleF(scaledPointMoved(new PointF(X, Y), height, new PointF(-2.5f, 8)), new SizeF(5 * scale, 8 * scale)));
            }


            // Blanks a 60-pixel strip at the right edge as the fuel gauge background.
            g.FillRectangle(Brushes.Black, width - 60, 0, 60, height);
            // Ratio r = P / maxP sets both colour and height: r = 0.5 gives red 127 and green 75,
            // and at height 592 a bar 286 pixels tall whose top is at 296, growing upward from 10
            // pixels above the bottom.
            using (var palivoBrush = new SolidBrush(Color.FromArgb((int)(255 - (P / maxP) * 255), (int)((P / maxP) * 150), 0)))
                g.FillRectangle(palivoBrush, width - 50, height - 10 - (height - 20) * (P / maxP), 40f, (height - 20) * (P / maxP));
            // Outline of the full gauge track, 10 pixels in from the top and bottom.
            g.DrawRectangle(houskaPen, width - 50, 10, 40, height - 20);
            linePen.Dispose();
            houskaPen.Dispose();

            using (var fontFamily = new FontFamily("Courier New"))
            using (var font = new Font(fontFamily, 10, FontStyle.Regular, GraphicsUnit.Pixel))
                g.DrawString("Rychlost: Y=" + Vy.ToString("0.00") + " X=" + Vx.ToString("0.00"), font, Brushes.White, 10, height - 20);
        }

        /// <summary>
        /// Adds offset, multiplies by scale and flips Y, so world y grows upward and y 0 lies 30
        /// pixels above the bottom: at height 592, (10, 20) maps to (30, 502).
        /// </summary>
        private PointF scaledPoint(PointF p, int height)
        {
            p.X += offset.X;
            p.X *= scale;

            p.Y += offset.Y;
            p.Y *= scale;

            p.Y = height - p.Y - 30;

            return p;
        }
        /// <summary>
        /// The move is in world units, scaled but not flipped, so a positive Y move goes down on
        /// screen.
        /// </summary>
        private PointF scaledPointMoved(PointF p, int height, PointF move)
        {
            var point = scaledPoint(p, height);
            point.X += move.X * scale;
            point.Y += move.Y * scale;
            return point;
        }
    }
}
