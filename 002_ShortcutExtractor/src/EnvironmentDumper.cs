/*
 * Prints each environment variable of the current process to the console as indented name = value
 * lines, after a blank line and a heading.
 */
using System;
using System.Collections;

namespace ShortcutExtractor
{
    class EnvironmentDumper
    {
        public static void DumpEnvironmentVariables() {
            Console.WriteLine();
            Console.WriteLine ("GetEnvironmentVariables: ");
            IDictionary environmentVariables = Environment.GetEnvironmentVariables ();
            // Entries are printed in the dictionary's own enumeration order, with no sorting.
            foreach (DictionaryEntry de in environmentVariables) {
                Console.WriteLine ("  {0} = {1}", de.Key, de.Value);
            }
        }
    }
}
