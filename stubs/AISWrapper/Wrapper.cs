// Stand-in for the AIS decoding component (namespace AISWrapper) that both parts call and that no
// registry serves. It decodes !AIVDM sentences for real from the ITU-R M.1371 bit layouts and
// holds only the members the callers use.
using System;
using System.Globalization;
using System.Text;
using System.Xml.Linq;

namespace AISWrapper
{
    public class Wrapper
    {
        private const string SixBitText = "@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_ !\"#$%&'()*+,-./0123456789:;<=>?";

        /// <summary>
        /// Type of the first !AIVDM sentence in the line, or 0 when the line holds none.
        /// </summary>
        public int GetMessageType(string line)
        {
            int start = line == null ? -1 : line.IndexOf("!AIVDM", StringComparison.Ordinal);
            if (start < 0)
                return 0;
            string[] fields = line.Substring(start).Split(',');
            if (fields.Length < 6 || fields[5].Length == 0)
                return 0;
            return SixBitValue(fields[5][0]);
        }

        /// <summary>
        /// Decodes one message (sentence2 is the second sentence of a type 5, else "") into
        /// &lt;Message&gt;...&lt;/Message&gt;, or string.Empty when it cannot be decoded.
        /// </summary>
        public string ParseMessage(string sentence1, string sentence2)
        {
            string payload1, payload2 = string.Empty;
            string[] extra1, extra2 = new string[0];
            int fill;
            if (!ReadSentence(sentence1, out payload1, out fill, out extra1))
                return string.Empty;
            if (!string.IsNullOrEmpty(sentence2) && !ReadSentence(sentence2, out payload2, out fill, out extra2))
                return string.Empty;
            string bits = ToBits(payload1 + payload2);
            if (bits == null || bits.Length < 6)
                return string.Empty;
            int type = (int)Unsigned(bits, 0, 6);
            int minimum = type == 5 ? 424 : type == 19 ? 312 : 168;
            if (bits.Length < minimum || Array.IndexOf(new[] { 1, 2, 3, 4, 5, 18, 19 }, type) < 0)
                return string.Empty;

            XElement message = new XElement("Message");
            Add(message, "MMSI", Unsigned(bits, 8, 30));
            if (type <= 3 || type >= 18)
            {
                // Types 1 to 3 hold the same fields as 18 and 19, four bits further on.
                int shift = type <= 3 ? 4 : 0;
                AddPosition(message, bits, 57 + shift, 85 + shift);
                Add(message, "SOG", Unsigned(bits, 46 + shift, 10) / 10.0);
                Add(message, "COG", Unsigned(bits, 112 + shift, 12) / 10.0);
                Add(message, "Heading", Unsigned(bits, 124 + shift, 9));
            }
            if (type <= 3)
            {
                Add(message, "Status", Unsigned(bits, 38, 4));
                double rot = Signed(bits, 42, 8);
                Add(message, "ROT", Math.Sign(rot) * Math.Pow(rot / 4.733, 2));
            }
            switch (type)
            {
                case 4:
                    AddPosition(message, bits, 79, 107);
                    Add(message, "Time", string.Format(CultureInfo.InvariantCulture, "{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}",
                        Unsigned(bits, 38, 14), Unsigned(bits, 52, 4), Unsigned(bits, 56, 5),
                        Unsigned(bits, 61, 5), Unsigned(bits, 66, 6), Unsigned(bits, 72, 6)));
                    break;
                case 5:
                    long bow = Unsigned(bits, 240, 9), stern = Unsigned(bits, 249, 9);
                    long port = Unsigned(bits, 258, 6), starboard = Unsigned(bits, 264, 6);
                    Add(message, "IMO", Unsigned(bits, 40, 30));
                    Add(message, "Call_Sign", Text(bits, 70, 7));
                    Add(message, "Name", Text(bits, 112, 20));
                    Add(message, "Type", Unsigned(bits, 232, 8));
                    Add(message, "Cargo", Unsigned(bits, 232, 8));
                    Add(message, "Length", bow + stern);
                    Add(message, "Width", port + starboard);
                    Add(message, "Dimensions", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", bow, stern, port, starboard));
                    Add(message, "ETA", Unsigned(bits, 274, 20));
                    Add(message, "Draught", Unsigned(bits, 294, 8));
                    Add(message, "Destination", Text(bits, 302, 20));
                    break;
            }
            long seconds;
            if (type != 4 && extra1.Length > 0 && long.TryParse(extra1[extra1.Length - 1], NumberStyles.None, CultureInfo.InvariantCulture, out seconds))
                Add(message, "Time", new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            foreach (string field in extra1)
            {
                if (field.StartsWith("r") || field.StartsWith("b"))
                {
                    Add(message, "ReceiverID", field);
                    break;
                }
            }
            return message.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Checks the form and checksum of one sentence and returns its payload, fill bits and the
        /// fields that follow the checksum.
        /// </summary>
        private static bool ReadSentence(string sentence, out string payload, out int fill, out string[] extra)
        {
            payload = null;
            fill = 0;
            extra = new string[0];
            if (sentence == null || !sentence.StartsWith("!AIVDM,"))
                return false;
            int star = sentence.IndexOf('*');
            int checksum;
            if (star < 0 || star + 3 > sentence.Length ||
                !int.TryParse(sentence.Substring(star + 1, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out checksum))
                return false;
            int sum = 0;
            for (int i = 1; i < star; i++)
                sum ^= sentence[i];
            string[] fields = sentence.Substring(0, star).Split(',');
            if (sum != checksum || fields.Length != 7)
                return false;
            payload = fields[5];
            int.TryParse(fields[6], out fill);
            string rest = sentence.Substring(star + 3);
            if (rest.StartsWith(","))
                extra = rest.Substring(1).Split(',');
            return true;
        }

        private static int SixBitValue(char c)
        {
            int value = c - 48;
            return value > 40 ? value - 8 : value;
        }

        private static string ToBits(string payload)
        {
            StringBuilder bits = new StringBuilder(payload.Length * 6);
            foreach (char c in payload)
            {
                int value = SixBitValue(c);
                if (c < '0' || c > 'w' || (c > 'W' && c < '`'))
                    return null;
                bits.Append(Convert.ToString(value, 2).PadLeft(6, '0'));
            }
            return bits.ToString();
        }

        private static long Unsigned(string bits, int start, int length)
        {
            return Convert.ToInt64(bits.Substring(start, length), 2);
        }

        private static long Signed(string bits, int start, int length)
        {
            long value = Unsigned(bits, start, length);
            return bits[start] == '1' ? value - (1L << length) : value;
        }

        private static string Text(string bits, int start, int characters)
        {
            StringBuilder text = new StringBuilder(characters);
            for (int i = 0; i < characters; i++)
                text.Append(SixBitText[(int)Unsigned(bits, start + i * 6, 6)]);
            return text.ToString();
        }

        private static void AddPosition(XElement message, string bits, int longitude, int latitude)
        {
            Add(message, "Longitude", Signed(bits, longitude, 28) / 600000.0);
            Add(message, "Latitude", Signed(bits, latitude, 27) / 600000.0);
        }

        private static void Add(XElement message, string name, object value)
        {
            message.Add(new XElement(name, Convert.ToString(value, CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>The creatable class the add-in constructs.</summary>
    public class WrapperClass : Wrapper
    {
    }
}
