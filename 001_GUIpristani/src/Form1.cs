/*
 * Runs the landing game window: it asks for a server address, builds a Moon session from it and
 * starts a timer whose ticks send the current controls and repaint. Keyboard and mouse handlers
 * both write into the one pressed list, which each tick reads as the up, left and right thrust
 * flags. Once the session reports a nonzero state, the tick shows the outcome and restarts the
 * application, which brings back the address prompt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GUI_pristani
{
    public partial class Form1 : Form
    {
        private Moon moon;
        string url = "http://localhost:8000/";
        /// <summary>
        /// Held keys, kept free of duplicates by a Contains check before each Add, so a single
        /// Remove clears a key.
        /// </summary>
        List<Keys> pressed = new List<Keys>();

        bool mouseEnabled = false;

        public Form1()
        {
            InitializeComponent();
            
            url = Microsoft.VisualBasic.Interaction.InputBox(
                "Simulátor přistání na měsíci\r\n\r\nOvládání hry probíhá pomocí: \r\n - Klávesnice (šipky Nahoru, Doleva a Doprava) \r\n - Myši (s levým tlačítkem na rozích obrazovky)\r\n\r\nAdresa serveru:",
                "Spuštění hry",
                url);

            // InputBox returns an empty string on Cancel or a cleared field, and the game cannot
            // run without a server.
            if (url == "")
            {
                Close();
                Application.Exit();
                Environment.Exit(0);
            }
            
            try
            {
                // Moon's constructor already makes the first request, so a failed connection or an
                // unparsable reply also lands in this catch.
                moon = new Moon(url);
            }
            catch
            {
                MessageBox.Show("Neplatná adresa!");
                Close();
                Application.Exit();
                Environment.Exit(0);
            }
            

            timerRefresh.Start();
        }

        private void betterPanel1_Paint(object sender, PaintEventArgs e)
        {
            moon.paint(e.Graphics, betterPanel1.Height, betterPanel1.Width);
        }

        /// <summary>
        /// refresh blocks on an HTTP reply, so the tick rate is bounded by the server's response
        /// time as well as by the 10 ms interval.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            moon.refresh(
                pressed.Contains(Keys.Up),
                pressed.Contains(Keys.Left),
                pressed.Contains(Keys.Right)
            );

            if (moon.state == 0)
            {
                betterPanel1.Invalidate();
            }
            else
            {
                timerRefresh.Stop();

                // One more request with all flags false clears the stored thrust flags, so the
                // final repaint shows the lander without flame rectangles.
                moon.refresh(
                    false,
                    false,
                    false
                );

                betterPanel1.Invalidate();
                pressed = new List<Keys>();

                if (moon.state == 1)
                {
                    MessageBox.Show("Zdar!");
                }
                if (moon.state == 2)
                {
                    MessageBox.Show("Krach!");
                }
                Application.Restart();
            }
        }

        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (!pressed.Contains(e.KeyCode))
                pressed.Add(e.KeyCode);
        }

        private void Form1_KeyUp(object sender, KeyEventArgs e)
        {
            if (pressed.Contains(e.KeyCode))
                pressed.Remove(e.KeyCode);
        }

        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            mouseEnabled = true;
            // Applies the zones at once, so a click without any movement already steers.
            Form1_MouseMove(sender, e);
        }

        private void Form1_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseEnabled)
            {
                // Zones use integer division of the panel width: at width 742 the left zone is x <
                // 247, the right one x > 494, and between them no side thrust is set. The upper
                // half adds Up, so a top corner gives side plus up thrust.
                if (e.Location.X < betterPanel1.Width / 3)
                {
                    if (!pressed.Contains(Keys.Left))
                        pressed.Add(Keys.Left);
                }
                else
                {
                    if (pressed.Contains(Keys.Left))
                        pressed.Remove(Keys.Left);
                }

                if (e.Location.X > betterPanel1.Width / 3 * 2)
                {
                    if (!pressed.Contains(Keys.Right))
                        pressed.Add(Keys.Right);
                }
                else
                {
                    if (pressed.Contains(Keys.Right))
                        pressed.Remove(Keys.Right);
                }

                if (e.Location.Y < betterPanel1.Height / 2)
                {
                    if (!pressed.Contains(Keys.Up))
                        pressed.Add(Keys.Up);
                }
                else
                {
                    if (pressed.Contains(Keys.Up))
                        pressed.Remove(Keys.Up);
                }
            }
        }

        private void Form1_MouseUp(object sender, MouseEventArgs e)
        {
            mouseEnabled = false;

            // Releasing the button clears all three directions, including any still held on the
            // keyboard.
            if (pressed.Contains(Keys.Left))
                pressed.Remove(Keys.Left);
            
            if (pressed.Contains(Keys.Right))
                pressed.Remove(Keys.Right);

            if (pressed.Contains(Keys.Up))
                pressed.Remove(Keys.Up);

        }

    }
}
