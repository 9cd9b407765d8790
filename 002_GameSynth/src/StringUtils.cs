/*
 * Formats and checks strings: byte counts and seconds become readable text, names are made unique
 * or turned into bank names, enum names get spaces, and paths and file names are compared or
 * checked. Every method is static and keeps no shared state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSynth.Data.Patches.Modular;
using System.IO;

namespace GameSynth
{
    public static class StringUtils
    {
        public static string BytesToString(long byteCount)
        {
            string[] suf = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB" }; //longs run out around EB
            if (byteCount == 0)
                return "0 " + suf[0];
            long bytes = Math.Abs(byteCount);
            // The base-1024 logarithm picks the unit, e.g. 1536 gives log 1.06, floored to 1, so
            // KB; zero was handled above because its logarithm is undefined.
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 2);
            // The sign is put back after working on the magnitude, so -2048 gives "-2 KB" and 1536
            // gives "1.5 KB".
            return (Math.Sign(byteCount) * num).ToString() + " " + suf[place];
        }

        public static string SecondsToString(float seconds)
        {
            TimeSpan ts = TimeSpan.FromSeconds(seconds);

            // Duration() makes each test use the absolute value, and a zero part is left out, so
            // 90.5 seconds gives "1 min, 30 s, 500 ms" and 60 seconds gives "1 min, " before the
            // trim below.
            string timeSpanString = string.Format("{0}{1}{2}{3}{4}",
                                 ts.Duration().Days > 0 ? string.Format("{0:0} day, ", ts.Days) : string.Empty,
                                 ts.Duration().Hours > 0 ? string.Format("{0:0} h, ", ts.Hours) : string.Empty,
                                 ts.Duration().Minutes > 0 ? string.Format("{0:0} min, ", ts.Minutes) : string.Empty,
                                 ts.Duration().Seconds > 0 ? string.Format("{0:0} s, ", ts.Seconds) : string.Empty,
                                 ts.Duration().Milliseconds > 0 ? string.Format("{0:0} ms", ts.Milliseconds) : string.Empty);

            // Filter last seperator if followed by empty group.
            if (timeSpanString.EndsWith(", "))
                timeSpanString = timeSpanString.Substring(0, timeSpanString.Length - 2);

            // If the text is empty use 0 seconds.
            if (string.IsNullOrEmpty(timeSpanString))
                timeSpanString = "0 s";

            return timeSpanString;
        }

        public static string GetUniqueName(string baseName, List<string> existingNames, bool bAddParentheses = false)
        {
            string uniqueName = baseName;
            uint instance = 2;

            // Numbering starts at 2 and baseName is returned as is when free, e.g. "Patch" with
            // "Patch" and "Patch 2" taken gives "Patch 3", or "Patch (2)" with parentheses.
            while (existingNames.Contains(uniqueName))
            {
                if (bAddParentheses)
                {
                    uniqueName = baseName + " (" + instance.ToString() + ")";
                }
                else
                {
                    uniqueName = baseName + " " + instance.ToString();
                }
                instance++;
            }
            return uniqueName;
        }

        public static string GetValidBankName(string name)
        {
            // Upper-casing and dash replacement run before filtering, so "my-bank 1" becomes
            // "MY_BANK1" and "3d" becomes "_3D".
            string bankName = name.ToUpper();

            // some weird changes
            bankName = bankName.Replace('-', '_');

            // remove any char that is NOT letter/number or underscore
            bankName = new string(bankName.Where(c => Char.IsLetterOrDigit(c) || c == '_').ToArray());

            // if first is not a letter, we prefix an underscore
            if (!Char.IsLetter(bankName[0]))
            {
                bankName = "_" + bankName;
            }

            return bankName;
        }

        public static string FriendlyString(this ModuleType me)
        {
            string itemAsString = Enum.GetName(typeof(ModuleType), me);
            List<int> positions = new List<int>();
            for (int i = 1; i < itemAsString.Length; i++)
            {
                if (Char.IsUpper(itemAsString[i]))
                {
                    positions.Add(i);
                }
            }
            // Spaces are inserted from the highest index down so earlier positions are not
            // shifted, e.g. "FooBar" becomes "Foo Bar"; the first letter is never split off.
            positions.Reverse();
            foreach (int pos in positions)
            {
                itemAsString = itemAsString.Insert(pos, " ");
            }
            return itemAsString;
        }

        public static bool ArePathsIdentical(string path1, string path2)
        {
            // Relative paths resolve against the current directory, and trailing separators are
            // trimmed so "a\" and "a" match, compared without case.
            string normalizedPath1 = Path.GetFullPath(path1).TrimEnd(Path.DirectorySeparatorChar);
            string normalizedPath2 = Path.GetFullPath(path2).TrimEnd(Path.DirectorySeparatorChar);
            return string.Compare(normalizedPath1, normalizedPath2, StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        public static bool HasInvalidCharactersForFilePath(string text, out char invalidChar)
        {
            invalidChar = ' ';
            // File name rules are used, so directory separators count as invalid too; invalidChar
            // stays a space when nothing is found.
            char[] invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
            int pos = text.IndexOfAny(invalidFileNameChars);
            if (pos == -1)
            {
                return false;
            }
            else
            {
                invalidChar = text[pos];
                return true;
            }
        }

        public static uint CharCountInString(char chr, string str)
        {
            // Splitting gives one more piece than separators, e.g. "a,b,,c" on ',' gives 4 pieces,
            // so 3.
            return (uint)str.Split(chr).Length - 1;
        }
    }
}
