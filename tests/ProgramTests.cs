/*
 * Runs the built console program in a child dotnet process and checks its printed output and exit
 * code for each kind of outcome. Each test passes a data folder (-d), a key (-s) and input XML
 * (-i) to Run. Run returns the output and exit code as one tuple, so a single Assert.Equal checks
 * both.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace HolEngineWrapperConsole.Tests {
    // Runs the built program as its users do, since it ends with Environment.Exit.
    public class ProgramTests {
        private static (String, Int32) Run(params String[] args) {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "HolEngineWrapperConsole.dll"));
            foreach (var arg in args) {
                start.ArgumentList.Add(arg);
            }
            using var process = Process.Start(start);
            // Reading all output before WaitForExit keeps a full output pipe from blocking the
            // child process forever.
            String output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // Normalizing line endings to \n lets the expected strings match on Windows too.
            return (output.ReplaceLineEndings("\n"), process.ExitCode);
        }

        /// <summary>
        /// In the second case one of the two cases is empty, so Calculate gives 2 and step 2 prints
        /// error 4, yet the exit code stays 0.
        /// </summary>
        [Theory]
        [InlineData("<cases><case>a</case><case><x>1</x></case></cases>", "0\n<result>a</result>\n<result><x>1</x></result>\n")]
        [InlineData("<cases><case>a</case><case/></cases>", "2\n<result>a</result>\nError 4 on step 2: Empty case\n")]
        public void PrintsCalculateCodeAndEachResult(String input, String expected) {
            Assert.Equal((expected, 0), Run("-d.", "-sKEY", "-i" + input));
        }

        [Fact]
        public void EmptyArgumentGives100() {
            Assert.Equal(("100\n", 100), Run("-d.", "-s", "-i<cases/>"));
        }

        [Fact]
        public void ServiceStartFailurePrintsCodeAndMessage() {
            Assert.Equal(("1\nData folder not found\n", 1), Run("-dno-such-folder", "-sKEY", "-i<cases/>"));
        }

        [Theory]
        [InlineData("not xml", "9999\nData at the root level is invalid. Line 1, position 1.\n")]
        [InlineData("<cases><case/></cases>", "4\nEmpty case\n")]
        public void CalculateErrorPrintsCodeAndMessage(String input, String expected) {
            Assert.Equal((expected, 0), Run("-d.", "-sKEY", "-i" + input));
        }

        [Fact]
        public void NoResults() {
            Assert.Equal(("0\nNo results\n", 0), Run("-d.", "-sKEY", "-i<cases/>"));
        }
    }
}
