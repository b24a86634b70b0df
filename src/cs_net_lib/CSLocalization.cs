/*
 * Loads the whole text table once at construction, then answers lookups by key.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace cs_net_lib
{
    /// <summary>
    /// The program's texts, read from texts.txt beside the program: one KEY=text a line.
    /// </summary>
    public class CSLocalization
    {
        private readonly Dictionary<string, string> Texts = new Dictionary<string, string>();

        public CSLocalization()
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "texts.txt")))
            {
                int separator = line.IndexOf('=');
                // This skips lines with no '=' and lines whose key would be empty. Text after the
                // first '=' is kept whole, so "A=b=c" maps A to "b=c".
                if (separator > 0)
                {
                    // If a key repeats, the later line overwrites the earlier one.
                    Texts[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }
        }

        public string GetText(string key)
        {
            // An unknown key throws KeyNotFoundException.
            return Texts[key];
        }
    }
}
