/*
 * Command-line client that tries to land the lander. Main takes an optional server address and an
 * integer, creates a Moon, then starts a one-shot timer. Each tick runs AI on the latest values to
 * set the static up/left/right flags and sends them with refresh. It then prints the new values
 * and active flags and restarts the timer while state is 0. Main busy-waits until a tick sets
 * state to 1 or 2, then prints the result.
 */
using System;
using System.Linq;
using System.Text;
using System.Timers;

namespace AI_pristavani
{
    class Program
    {
        static string url = "http://localhost:8000/";
        static int rychlostniomezeni = int.MaxValue;

        static Moon moon;

        static bool left = false;
        static bool right = false;
        static bool up = false;
        static bool once = true;
        static bool lbegin = false;
        static bool rbegin = false;

        static void Main(string[] args)
        {
            if (args.Count() > 0)
            {
                url = args[0];
                if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                    url = "http://" + url;
            }
            if (url == "") url = "http://localhost:8000/";
            string r = "";
            if (args.Count() > 1)
            {
                r = args[1];
            }
            if (r == "") r = "0";

            // int.Parse throws on a non-numeric second argument.
            rychlostniomezeni = int.Parse(r);
            // A missing or zero argument becomes int.MaxValue.
            if (rychlostniomezeni == 0) rychlostniomezeni = int.MaxValue;

            // Elapsed fires once on a pool thread 10 ms after each start, and the handler starts
            // the timer again when it ends while the game goes on, so handlers never overlap and
            // share the static flags.
            System.Timers.Timer timer = new System.Timers.Timer(10);
            timer.AutoReset = false;
            timer.Elapsed += Timer_Elapsed;

            left = false;
            right = false;
            up = false;
            once = true;
            lbegin = false;
            rbegin = false;

            // Moon is built before the timer starts because Timer_Elapsed and AI read it from the
            // first tick on.
            moon = new Moon(url);

            timer.Start();


            // State changes only inside refresh on the timer thread, so this loop spins until a
            // tick reports success or a crash.
            while(moon.state == 0)
            {
                //Když je 0, běží se
            }

            timer.Stop();

            Console.Clear();
            Console.WriteLine(moon.state == 1 ? "Zdar!" : "Krach!");
        }

        /// <summary>
        /// AI decides from the values of the previous refresh, or from the start reply on the first
        /// tick, so the display shows the flags sent together with the state they produced.
        /// </summary>
        private static void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            AI();
            // The timer would drop an HTTP or parse error and leave Main waiting forever, so the
            // error ends the program with its message.
            try
            {
                moon.refresh(up, left, right);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                Environment.Exit(1);
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("L=");
            sb.Append(moon.L);
            sb.Append(Environment.NewLine);
            sb.Append("R=");
            sb.Append(moon.R);
            sb.Append(Environment.NewLine);
            sb.Append("X=");
            sb.Append(moon.X);
            sb.Append(Environment.NewLine);
            sb.Append("Y=");
            sb.Append(moon.Y);
            sb.Append(Environment.NewLine);
            sb.Append("Vx=");
            sb.Append(moon.Vx);
            sb.Append(Environment.NewLine);
            sb.Append("Vy=");
            sb.Append(moon.Vy);
            sb.Append(Environment.NewLine);
            sb.Append("P=");
            sb.Append(moon.P);
            sb.Append(Environment.NewLine);

            if (up) sb.Append("UP ");
            if (left) sb.Append("LEFT ");
            if (right) sb.Append("RIGHT ");
            

            Console.Clear();
            Console.WriteLine(sb.ToString());

            // Once state is 1 or 2 the timer is not restarted, so no more requests follow.
            if (moon.state == 0) ((System.Timers.Timer)sender).Start();
        }

        static void AI()
        {
            // On the first tick only, an X within 10 of R starts a push left, and an X within 10
            // of L starts a push right. With L=0, R=100 and X=95, 105 > 100 sets left and lbegin.
            // If R-L is under 20, both begin flags are set and right wins.
            if (once)
            {
                if (moon.X + 10 > moon.R)
                {
                    left = true;
                    right = false;
                    lbegin = true;
                }
                if (moon.X - 10 < moon.L)
                {
                    right = true;
                    left = false;
                    rbegin = true;
                }

                once = false;
            }


            if (lbegin)
            {
                // Left stays on until X is more than 10 below R. Then right brakes, but only while
                // Vx < 0, so at Vx >= 0 both are off. With R=100 and X=85, right fires until the
                // leftward drift stops.
                if (moon.R > moon.X + 10)
                {
                    right = true;
                    left = false;
                }
                if (right && moon.Vx >= 0)
                {
                    right = false;
                    left = false;
                }
            }

            if (rbegin)
            {
                // Mirror of the lbegin case: right stays on until X is more than 10 above L, then
                // left brakes while Vx > 0.
                if (moon.L < moon.X - 10)
                {
                    right = false;
                    left = true;
                }
                if (left && moon.Vx <= 0)
                {
                    right = false;
                    left = false;
                }
            }

            // Sets up when Y - 9 is within 1 of 2.5*(Vy/5)^2, which equals Vy²/10. With Vy=-10
            // that is 10, so up turns on for Y between 18 and 20; the sign of Vy does not matter.
            // Nothing in AI clears up, so once set it stays on.
            if (Math.Abs(moon.Y - 9 - 2.5 * Math.Pow((- moon.Vy / 5), 2)) < 1)
            {
                up = true;
            }
        }
    }
}
