/*
 * Keeps the lander's state as a game server reports it over HTTP. The constructor calls "start"
 * and parses the five-line reply into ID, position, velocity, P and the L/R pair. Each refresh
 * sends the three control flags to "stav" with the current ID. It then either parses the same
 * layout again or, on a reply of under four lines, sets state from its first line. Both paths read
 * the server's reply through request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using System.IO;

namespace AI_pristavani
{
    class Moon
    {
        public int ID { get; private set; }
        public float X { get; private set; }
        public float Y { get; private set; }
        public float Vx { get; private set; }
        public float Vy { get; private set; }
        public float P { get; private set; }
        public float L { get; private set; }
        public float R { get; private set; }
        public string uri { get; private set; }

        public bool up { get; private set; }
        public bool left { get; private set; }
        public bool right { get; private set; }

        public int state { get; private set; } //0 = nic / 1 = přistání úspěšné / 2 = roztříštění

        /// <summary>
        /// The request is made here, so a new Moon needs a running server, and any HTTP or parse
        /// error comes out of the constructor.
        /// </summary>
        public Moon(string uri)
        {
            if (!uri.EndsWith("/"))
                uri += "/";

            this.uri = uri;

            string[] res = request("start");

            //ID
            ID = int.Parse(res[0]);

            //Pozice
            var tmp = res[1].Split(' ');
            // Invariant culture parses "1.5" with a dot whatever the machine's locale.
            X = float.Parse(tmp[0], System.Globalization.CultureInfo.InvariantCulture);
            Y = float.Parse(tmp[1], System.Globalization.CultureInfo.InvariantCulture);

            //Rychlost
            tmp = res[2].Split(' ');
            Vx = float.Parse(tmp[0], System.Globalization.CultureInfo.InvariantCulture);
            Vy = float.Parse(tmp[1], System.Globalization.CultureInfo.InvariantCulture);

            //P
            P = float.Parse(res[3], System.Globalization.CultureInfo.InvariantCulture);

            //L+R
            tmp = res[4].Split(' ');
            L = float.Parse(tmp[0], System.Globalization.CultureInfo.InvariantCulture);
            R = float.Parse(tmp[1], System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The flags are stored before sending so callers can read back what was last sent.
        /// </summary>
        public void refresh(bool up, bool left, bool right)
        {
            this.up = up;
            this.left = left;
            this.right = right;

            // With ID 3 and only up set, this requests "stav?id=3&nahoru=1&doleva=0&doprava=0".
            string[] res = request("stav?id=" + ID + "&nahoru=" + (up ? "1" : "0") + "&doleva=" + (left ? "1" : "0") + "&doprava=" + (right ? "1" : "0"));


            if (res.Count() < 4) //Pokud je jich méně, obsahuje text
            {
                // A short reply that starts with neither word leaves state at 0 and keeps the
                // previous values.
                if (res[0].StartsWith("Zdar"))
                {
                    state = 1;
                }
                if (res[0].StartsWith("Krach"))
                {
                    state = 2;
                }
            }
            else
            {
                //ID
                ID = int.Parse(res[0]);

                //Pozice
                var tmp = res[1].Split(' ');
                X = float.Parse(tmp[0], System.Globalization.CultureInfo.InvariantCulture);
                Y = float.Parse(tmp[1], System.Globalization.CultureInfo.InvariantCulture);

                //Rychlost
                tmp = res[2].Split(' ');
                Vx = float.Parse(tmp[0], System.Globalization.CultureInfo.InvariantCulture);
                Vy = float.Parse(tmp[1], System.Globalization.CultureInfo.InvariantCulture);

                //P
                P = float.Parse(res[3], System.Globalization.CultureInfo.InvariantCulture);

                //L+R
                tmp = res[4].Split(' ');
                L = float.Parse(tmp[0], System.Globalization.CultureInfo.InvariantCulture);
                R = float.Parse(tmp[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Sends a GET to the base uri plus page, gzip-decoded, and returns the body line by line
        /// without terminators; WebException from GetResponse is not caught here.
        /// </summary>
        private string[] request(string page)
        {
            List<string> lines = new List<string>();

            string url = uri + page;

            var myRequest = (HttpWebRequest)WebRequest.Create(url);
            myRequest.AutomaticDecompression = DecompressionMethods.GZip;
            using (var response = myRequest.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var reader = new StreamReader(stream))
            {
                while (!reader.EndOfStream)
                {
                    lines.Add(reader.ReadLine());
                }
            }

            return lines.ToArray();
        }
    }
}
