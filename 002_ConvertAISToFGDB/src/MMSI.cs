using System.Linq;

namespace ConvertAISToFGDB
{
    /// <summary>
    /// Reversible digit shuffle for identity numbers. The first three digits stay as they are and
    /// only the rest is permuted, so Scramble followed by Unscramble gives back the input.
    /// </summary>
    internal static class MMSI
    {
        #region Scramble/Unscramble Patterns
        /// <summary>
        /// Each row is a permutation of 1-based source positions. The row is picked by digit sum
        /// modulo length, and a permutation never changes the digit sum, so Unscramble picks the
        /// same row.
        /// </summary>
        private static int[][] _scramblePattern6 = new int[][]
            {
                new int[] { 1, 5, 2, 4, 3, 6 },
                new int[] { 2, 1, 4, 3, 6, 5 },
                new int[] { 3, 2, 1, 6, 5, 4 },
                new int[] { 5, 6, 3, 1, 4, 2 },
                new int[] { 6, 4, 5, 2, 1, 3 },
                new int[] { 4, 3, 6, 5, 2, 1 },
            };
        private static int[][] _scramblePattern5 = new int[][]
            {
                new int[] { 1, 5, 2, 4, 3 },
                new int[] { 2, 1, 4, 3, 5 },
                new int[] { 3, 2, 1, 5, 4 },
                new int[] { 5, 4, 3, 1, 2 },
                new int[] { 4, 3, 5, 2, 1 },
            };

        private static int[][] _scramblePattern4 = new int[][]
            {
                new int[] { 1, 4, 2, 3 },
                new int[] { 3, 1, 4, 2 },
                new int[] { 2, 3, 1, 4 },
                new int[] { 4, 2, 3, 1 }
            };

        private static int[][] _scramblePattern3 = new int[][]
            {
                new int[] { 1, 3, 2 },
                new int[] { 2, 1, 3 },
                new int[] { 3, 2, 1 },
            };
        #endregion
        /// <summary>
        /// Lengths 7 to 9 join a row of the 4, 5 or 6 table with a row of the 3 table for the last
        /// three positions, each row picked by index modulo its table's length, because
        /// index = sum % length can reach 6, 7 or 8 while the larger tables only have up to six
        /// rows. For example, length 7 with index 5 gives {3, 1, 4, 2} and then {7, 6, 5}.
        /// </summary>
        private static int[] GetPattern(int length, int index)
        {
            switch (length)
            {
                case 3: return _scramblePattern3[index];
                case 4: return _scramblePattern4[index];
                case 5: return _scramblePattern5[index];
                case 6: return _scramblePattern6[index];
                case 7: return _scramblePattern4[index % 4].Concat(_scramblePattern3[index % 3].Select(p => p + 4)).ToArray();
                case 8: return _scramblePattern5[index % 5].Concat(_scramblePattern3[index % 3].Select(p => p + 5)).ToArray();
                case 9: return _scramblePattern6[index % 6].Concat(_scramblePattern3[index % 3].Select(p => p + 6)).ToArray();
            }
            // Any length outside 3 to 9 returns null, and the foreach in the callers throws on
            // null.
            return null;
        }

        /// <summary>
        /// MMSI with country/organization part is scrambled to protect data privacy
        /// This function returns the scrambled value of the orignal MMSI 
        /// </summary>
        /// <param name="mmsiOrig"></param>
        /// <returns></returns>
        public static string Scramble(string mmsiOrig)
        {
            // Only lengths 5 to 12 are transformed, which leaves 2 to 9 digits after the prefix.
            // Any other string is returned unchanged.
            if (mmsiOrig.Length < 5 || mmsiOrig.Length > 12) return mmsiOrig;
            // define the first three digit (ITU designations) to a variable
            string part1 = mmsiOrig.Substring(0, 3);
            // define the rest of MMSI to a variable
            string part2 = mmsiOrig.Substring(3, mmsiOrig.Length - 3);
            int sum = 0;
            //Sum up all digits in the MMSI
            for (int i = 0; i < part2.Length; i++)
                sum += int.Parse(part2.Substring(i, 1));
            //Get remainder by dividing sum by the count of digits   
            int remainder = sum % part2.Length;
            int index = 0;          
            char[] scrambleMMSI = new char[part2.Length];
            // Two remaining digits are just swapped, since GetPattern has no two-digit table.
            if (part2.Length == 2)
            {
                scrambleMMSI[0] = part2[1];
                scrambleMMSI[1] = part2[0];
            }
            else
            {
                // Worked number: for "366123456", part2 is "123456", the sum is 21 and 21 % 6 is
                // 3. Row {5,6,3,1,4,2} gives "563142", so the result is "366563142".
                foreach (int scramblePosition in GetPattern(part2.Length, remainder))
                {
                    scrambleMMSI[index++] = part2[scramblePosition - 1];                 
                }
            }
            string result = part1;
            result += new string(scrambleMMSI);
            return result;
        }
        /// <summary>
        /// Inverse of Scramble. It takes the same pattern row, because the digit sum is the same,
        /// and writes each digit back to its source position.
        /// </summary>
        public static string Unscramble(string mmsiScrambled)
        {
            if (mmsiScrambled.Length < 5 || mmsiScrambled.Length > 12) return mmsiScrambled;
            string part1 = mmsiScrambled.Substring(0, 3);
            string part2 = mmsiScrambled.Substring(3, mmsiScrambled.Length - 3);
            int sum = 0;
            for (int i = 0; i < part2.Length; i++)
                sum += int.Parse(part2.Substring(i, 1));
            int remainder = sum % part2.Length;
            int index = 0;           
            char[] scrambleMMSI = new char[part2.Length];
            if (part2.Length == 2)
            {
                scrambleMMSI[0] = part2[1];
                scrambleMMSI[1] = part2[0];
            }
            else
            {
                foreach (int scramblePosition in GetPattern(part2.Length, remainder))
                {
                    scrambleMMSI[scramblePosition - 1] = part2[index++];
                }
            }
            string result = part1;
            result += new string(scrambleMMSI);
            return result;
        }
    }
}
