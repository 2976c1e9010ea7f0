/*
 * Runs the autopilot under Mono against a seeded server, waits up to a minute for it to exit, then
 * checks its printed lines, from the first markers to the final landing verdict.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    public class AutopilotTests
    {
        // Seed 1 starts the lander left of the pad, seed 4 right of it: the two branches of AI().
        [Theory]
        [InlineData(1, "RIGHT")]
        [InlineData(4, "LEFT")]
        public async Task AutopilotLandsFromEitherSideOfThePad(int seed, string firstPush)
        {
            using (var server = new StandIn(seed))
            using (var autopilot = StandIn.Mono("AI_pristavani.exe", "localhost:" + server.Port))
            {
                // Reading starts before the wait, so the autopilot cannot stall on a full output
                // pipe.
                var read = autopilot.StandardOutput.ReadToEndAsync();
                bool ended = autopilot.WaitForExit(60000);
                if (!ended)
                    autopilot.Kill();
                Assert.True(ended, "the autopilot did not end");

                // Indexes count only the non-empty trimmed lines.
                string[] output = (await read).Split('\n').Select(l => l.Trim()).Where(l => l != "").ToArray();

                Assert.StartsWith("L=", output[0]);
                Assert.StartsWith("X=", output[2]);
                Assert.Equal(firstPush, output[7]);
                Assert.Equal("Zdar!", output.Last());
            }
        }
    }
}
