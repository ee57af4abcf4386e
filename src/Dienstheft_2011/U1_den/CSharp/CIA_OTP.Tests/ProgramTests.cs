/*
 * Tests the one-time-pad program end to end. Each test feeds a script of answers to a separate
 * run, then pulls five-digit groups from the screen text or from the OTP.txt file the run leaves.
 * Groups rebuilds the group list. Pages lays that list out again the way the program should. The
 * tests compare this layout, the group counts and the repeat tallies against the real output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace ConsoleApplication1
{
    // Runs the built program as a user does: a separate process in a fresh working folder,
    // answers on standard input; its static page counters would carry over inside one process.
    public class ProgramTests
    {
        static (string Screen, string File) Run(string answers)
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "CIA_OTP.dll"))
            { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
            using (Process program = Process.Start(start))
            {
                program.StandardInput.Write(answers);
                // Closing input after the whole script gives the program end of input if it reads
                // past the answers.
                program.StandardInput.Close();
                // Output is read to the end before waiting for exit, because waiting first could
                // stall once the program fills the output pipe.
                string screen = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                // OTP.txt must exist after every run, even empty as in the screen-only tests, or
                // ReadAllText throws.
                string file = System.IO.File.ReadAllText(Path.Combine(folder, "OTP.txt"));
                Directory.Delete(folder, true);
                return (screen, file);
            }
        }

        static List<string> Groups(string text)
        {
            // The lookbehind needs a space before the digits and the lookahead rejects a sixth
            // digit. So the two-digit page number and the 0254 after the slash in 33/0254 are not
            // counted as groups.
            return Regex.Matches(text, @"(?<= )\d{5}(?!\d)").Select(match => match.Value).ToList();
        }

        // The pages as the program lays them out: a dashed line and a header with the agent
        // number and page number, then 25 lines of five groups each.
        static string Pages(List<string> groups, string agent)
        {
            var pages = new StringBuilder();
            for (int i = 0; i < groups.Count; i++)
            {
                if (i > 0 && i % 5 == 0) pages.Append('\n');
                // A header comes every 125 groups, so 10000 groups give pages 01 to 80. For agent
                // 33/0254 (length 7), the centring gives 15 - 3 = 12 spaces, and the line is
                // padded to 28 characters before the page number.
                if (i % 125 == 0)
                    pages.Append(new string('-', 30) + "\n" + (new string(' ', 15 - agent.Length / 2) + agent).PadRight(28) + (i / 125 + 1).ToString("D2") + "\n");
                pages.Append(' ').Append(groups[i]);
            }
            return pages.ToString();
        }

        [Fact]
        public void DefaultRunPrintsEightyPagesOnTheScreen()
        {
            var (screen, file) = Run("N\n\n");
            List<string> groups = Groups(screen);

            Assert.Equal(10000, groups.Count);
            // Leading zeros must survive, so groups are compared as text, not numbers.
            Assert.Contains(groups, group => group.StartsWith("0"));
            Assert.Contains(Pages(groups, "33/0254") + "Press Enter then continue", screen);
            Assert.Equal("", file);
        }

        [Fact]
        public void TypedParametersWriteDistinctGroupsIntoTheFile()
        {
            var (screen, file) = Run("J\n12/3456\nD\n0\n0\n0\nN\n\n");
            List<string> groups = Groups(file);

            // With the three repeat limits typed as 0, all 10000 groups in the file must differ.
            Assert.Equal(10000, groups.Distinct().Count());
            Assert.Equal(Pages(groups, "12/3456"), file);
            Assert.Contains("Debug: Angaben der Wiederholungen", screen);
            Assert.Empty(Groups(screen));
        }

        [Fact]
        public void DebugSummaryCountsTheRepeatsInTheFile()
        {
            var (screen, file) = Run("J\n\nD\n1\n2\n5\nJ\n\n");
            int[] drawn = Groups(file).GroupBy(group => group).Select(same => same.Count()).ToArray();
            // Tallies are cumulative: a group drawn four times counts as quad, triple and double.
            // The typed limits 1, 2 and 5 become the upper bounds checked below.
            int quad = drawn.Count(times => times == 4), triple = drawn.Count(times => times >= 3), twice = drawn.Count(times => times >= 2);

            Assert.Equal(10000, drawn.Sum());
            Assert.Contains($"Debug Repeat, Quad {quad}, Tripple {triple}, Double {twice}\n", screen);
            Assert.InRange(quad, 0, 1);
            Assert.InRange(triple, 0, 2);
            Assert.InRange(twice, 0, 5);
            Assert.InRange(drawn.Max(), 1, 4);
        }

        [Fact]
        public void EnterOnEveryParameterKeepsTheDefaults()
        {
            var (screen, file) = Run("J\n\n\n\n\n\n\n\n");
            List<string> groups = Groups(screen);

            Assert.Equal(10000, groups.Count);
            Assert.Contains(Pages(groups, "33/0254"), screen);
            Assert.Equal("", file);
        }
    }
}
