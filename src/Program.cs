using System;
using System.Collections.Generic;
using isc.Eng.Hol;

namespace HolEngineWrapperConsole {
    class Program {
        /// <summary>
        /// Reads arguments passed to program
        /// </summary>
        /// <param name="args"></param>
        /// <param name="dataPath"></param>
        /// <param name="sSecurity"></param>
        /// <param name="inputData"></param>
        /// <returns>Returns true if all 3 inputs were found; false otherwise</returns>
        private static bool ReadArgs(string[] args, ref String dataPath, ref String sSecurity, ref String inputData) {
            foreach (var str in args) {
                // dataPath
                if (str.StartsWith("-d", StringComparison.Ordinal)) {
                    // Value is taken straight after the two-letter prefix, so "-dC:\x" gives
                    // "C:\x"; a later matching argument overwrites an earlier one.
                    dataPath = str.Substring(2);
                }
                // sSecurity
                if (str.StartsWith("-s", StringComparison.Ordinal)) {
                    sSecurity = str.Substring(2);
                }
                // inputData
                if (str.StartsWith("-i", StringComparison.Ordinal)) {
                    inputData = str.Substring(2);
                }
            }
            // were all inputs found
            if (dataPath.Length > 0 && sSecurity.Length > 0 && inputData.Length > 0) {
                return true;
            }
            // at least one is missing
            return false;
        }

        /// <summary>
        /// Performs calculation and prints results to console window
        /// </summary>
        /// <param name="args"></param>
        public static void Main(string[] args) {
            String dataPath = "";
            String sSecurity = "";
            String inputData = "";
            if (!ReadArgs(args, ref dataPath, ref sSecurity, ref inputData)) {
                // Code 100 is printed and returned when any of -d, -s or -i is missing or empty.
                Console.Out.WriteLine(100);
                Environment.Exit(100);
            }

            var holEn = new HolEngine();

            Int32 ret = 0;
            ret = holEn.ServiceStart(dataPath, sSecurity);
            if (ret != 0) {
                Console.Out.WriteLine(ret);
                Console.Out.WriteLine(HolEngine.MessageText(ret));
                Environment.Exit(ret);
            }
            // Calculate runs only after ServiceStart has returned 0; any nonzero start code has
            // already exited the process with that code.
            ret = holEn.Calculate(inputData);
            // Codes 0, 2 and 3 all count as usable results; any other code takes the error branch
            // below.
            var okSuccessCodes = new List<Int32> { 0, 2, 3 };
            if (okSuccessCodes.Contains(ret)) {
                // good results to iterate through
                int nResults = holEn.NumberOfResults();
                if (nResults == 0) {
                    // no results to iterate through
                    Console.Out.WriteLine(ret);
                    Console.Out.WriteLine("No results");
                    holEn.ServiceEnd();
                    Environment.Exit(ret);
                }
                // ReSharper disable once TooWideLocalVariableScope
                String resultXml;
                // print success/warning/info code only once
                Console.Out.WriteLine(ret);
                // Result indexes run from 1 to nResults inclusive.
                for (int i = 1; i <= nResults; i++) {
                    resultXml = "";
                    // ret is overwritten per result, so after the loop it holds the last GetResult
                    // code, not the Calculate code.
                    ret = holEn.GetResult(i, ref resultXml);
                    if (ret == 0 /* no error */) {
                        Console.Out.WriteLine(resultXml);
                    } else {
                        // if get result had an error
                        Console.Out.WriteLine($"Error {ret} on step {i}: {HolEngine.MessageText(ret)}");
                    }
                }
            } else {
                // error code, print it
                Console.Out.WriteLine(ret);
                if (ret == 9999 && holEn.SystemMessage.Length > 0) {
                    // unexpected error with message
                    Console.Out.WriteLine(holEn.SystemMessage);
                } else {
                    // non-unexpected error
                    Console.Out.WriteLine(HolEngine.MessageText(ret));
                }
            }
            holEn.ServiceEnd();
        }
    }
}
