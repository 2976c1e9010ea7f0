using System;
using System.Drawing;
using GUI_pristani;
using Xunit;

namespace Tests
{
    public class GuiMoonTests
    {
        [Fact]
        public void GameRunsFromStartToCrashAndTheLastRefreshClearsTheEngines()
        {
            using (var server = new StandIn())
            {
                var moon = new Moon(server.Url.TrimEnd('/'));
                Assert.Equal(150, moon.Y);
                Assert.Equal(100, moon.P);
                Assert.Equal(50, moon.R - moon.L, 3);
                Assert.InRange(moon.X, moon.L - 20, moon.R + 20);

                var braked = new Moon(server.Url);
                Assert.NotEqual(moon.ID, braked.ID);
                braked.refresh(true, false, false);
                moon.refresh(false, false, false);
                Assert.True(braked.Vy > moon.Vy);
                Assert.True(braked.P < moon.P);

                // The side engines cancel each other, so the fall is that of a lander left alone.
                while (moon.state == 0)
                    moon.refresh(false, true, true);
                Assert.Equal(2, moon.state);

                // Form1 sends one more request with every engine off after the end.
                moon.refresh(false, false, false);
                Assert.Equal(2, moon.state);
                Assert.False(moon.up || moon.left || moon.right);
            }
        }

        [Fact]
        public void StartOnAnAddressWhereNothingListensThrows()
        {
            Assert.ThrowsAny<Exception>(() => new Moon("http://127.0.0.1:" + StandIn.FreePort() + "/"));
        }

        [Fact]
        public void PaintDrawsTheFuelGaugeAndTheLander()
        {
            using (var server = new StandIn())
            using (var bitmap = new Bitmap(742, 592))
            {
                var moon = new Moon(server.Url);
                for (int i = 0; i < 100; i++)
                    moon.refresh(true, false, false);
                using (var g = Graphics.FromImage(bitmap))
                    moon.paint(g, bitmap.Height, bitmap.Width);

                // The bar fills (height - 20) * P / maxP from the bottom, coloured from red to green.
                float share = moon.P / moon.maxP;
                int top = (int)(582 - 572 * share);
                Assert.Equal(Color.FromArgb((int)(255 - share * 255), (int)(share * 150), 0).ToArgb(), bitmap.GetPixel(742 - 30, top + 2).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(742 - 30, top - 2).ToArgb());

                // World (X, Y) is at (3 X, 592 - 3 Y - 30); the lander's picture is centred there.
                var picture = GUI_pristani.Properties.Resources.image;
                Assert.Equal(picture.GetPixel(picture.Width / 2, picture.Height / 2).ToArgb(),
                    bitmap.GetPixel((int)(3 * moon.X), (int)(592 - 3 * moon.Y - 30) - 20).ToArgb());
            }
        }
    }
}
