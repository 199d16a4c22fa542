// Stands in for the HOL engine, which is outside code that can't be had here. Each child element
// of the input's root is one case, and each result is computed from its case's content.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace isc.Eng.Hol {
    public class HolEngine {
        private List<XElement> cases = new List<XElement>();

        public String SystemMessage { get; private set; }

        public Int32 ServiceStart(String dataPath, String sSecurity) {
            return Directory.Exists(dataPath) ? 0 : 1;
        }

        public Int32 Calculate(String inputData) {
            try {
                cases = XElement.Parse(inputData).Elements().ToList();
            } catch (XmlException e) {
                SystemMessage = e.Message;
                return 9999;
            }
            int nEmpty = cases.Count(c => !c.Nodes().Any());
            if (nEmpty == 0) {
                return 0;
            }
            return nEmpty < cases.Count ? 2 : 4;
        }

        public Int32 NumberOfResults() {
            return cases.Count;
        }

        public Int32 GetResult(Int32 index, ref String resultXml) {
            var c = cases[index - 1];
            if (!c.Nodes().Any()) {
                return 4;
            }
            resultXml = new XElement("result", c.Nodes()).ToString(SaveOptions.DisableFormatting);
            return 0;
        }

        public static String MessageText(Int32 code) {
            switch (code) {
                case 0: return "Success";
                case 1: return "Data folder not found";
                case 2: return "Warning: some cases are empty";
                case 4: return "Empty case";
                default: return "Unexpected error";
            }
        }

        public void ServiceEnd() {
            cases.Clear();
        }
    }
}
