/*
 * Static conversion helpers: parsing booleans and integers that give a default instead of
 * throwing, random uppercase strings, date-time text, UTF-8 Base64 encoding and decoding, string
 * reversal, picking a localized text from a language-keyed dictionary, and a reflection-based deep
 * copy. The methods share no state. DeepCopy calls itself for each array element and field, and
 * the language lookup reads the current code from Settings.
 */
using System;
using System.Text;
namespace checkMAMPservers
{
    public class Conversions
    {
        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any case and gives false for null. Any
        /// other text throws FormatException, which is caught, so the result is false.
        /// </summary>
        public static bool ConvertToBooleanSQLite(string text)
        {
            try
            {
                bool oboolean = Convert.ToBoolean(text);
                return oboolean;
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }

            return false;
        }
        public static string CreateRandomString()
        {
            // Both halves draw from this one Random, seeded from a new Guid so that calls made
            // within the same clock tick still differ.
            Random random = new Random(Guid.NewGuid().GetHashCode());

            string firststr = RandomString(random, 4);
            string secondstr = RandomString(random, 4);

            string randomstr = firststr + secondstr;

            return randomstr;
        }

        private static string RandomString(Random random, int size)
        {
            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < size; i++)
            {
                // NextDouble lies in [0, 1), so the value floors to 65..90, an uppercase letter A
                // to Z. For example, 0.5 gives 78, which is N.
                char ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));

                builder.Append(ch);

            }

            return builder.ToString();
        }
        private int converttodecimal(string text)
        {
            int number = 1;
            for (int i = 1; i < 14; i++)
            {
                number = number * (int)((double)(i * i) * 3.8);

            }

            return number;
        }
        private string converttostring(int num)
        {
            string strnum = num.ToString();
            string data = string.Empty;
            foreach (char c in strnum)
            {
                data += ((int)c).ToString();
            }

            return data;
        }
        private static byte[] ReadByteArray(System.IO.Stream s)
        {
            byte[] rawLength = new byte[sizeof(int)];
            if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)
            {
                throw new SystemException("Stream did not contain properly formatted byte array");
            }

            byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];
            if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                throw new SystemException("Did not read byte array properly");
            }

            return buffer;
        }
        public static string DateTimeSQLite(DateTime datetime)
        {
            // Parts are zero-padded: a time of 09:07:04 and 10 ms is written 09:07:04.010.
            string text = string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}.{6:000}",
                datetime.Year, datetime.Month, datetime.Day,
                datetime.Hour, datetime.Minute, datetime.Second, datetime.Millisecond);
            return text;
        }
        public static string EncodeBase64(string data)
        {
            // The bytes are UTF-8, so non-ASCII text round-trips through DecodeBase64.
            string encodedtext = Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
            return encodedtext;
        }
        public static string DecodeBase64(string b64)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(b64);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        public static string GetPackageDescriptionBasedOnLanguage(System.Collections.Generic.Dictionary<string, string> info)
        {
            string currentlanguage = Settings.GetCurrentLanguageCode();
            string returntext = string.Empty;
            // Falls back to the "en" entry. When that is missing too, TryGetValue leaves the
            // result null.
            if (info.TryGetValue(currentlanguage, out returntext))
            {
                return returntext;
            }
            else
            {
                info.TryGetValue("en", out returntext);

                return returntext;
            }
        }
        /// <summary>
        /// Strings and value types are returned as they are. Arrays get a new array of the same
        /// element type, filled with copied elements. Other classes are built with their
        /// parameterless constructor. Each public and non-public instance field that GetFields
        /// reports for the runtime type is copied recursively, and null fields keep the new
        /// object's defaults.
        /// </summary>
        public static object DeepCopy(object obj)
        {
            if (obj == null)
                return null;

            var type = obj.GetType();

            if (type.IsValueType || type == typeof(string))
            {
                return obj;
            }
            else if (type.IsArray)
            {
                // The element type of System.Int32[][] is System.Int32[].
                var elementType = type.GetElementType();
                var array = obj as Array;
                var copied = Array.CreateInstance(elementType, array.Length);

                for (int i = 0; i < array.Length; i++)
                    copied.SetValue(DeepCopy(array.GetValue(i)), i);

                return copied;
            }
            else if (type.IsClass)
            {
                var toret = Activator.CreateInstance(obj.GetType());

                var fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                foreach (var field in fields)
                {
                    var fieldValue = field.GetValue(obj);

                    if (fieldValue != null)
                        field.SetValue(toret, DeepCopy(fieldValue));
                }

                return toret;
            }
            else
                throw new ArgumentException("Unknown type");
        }

        /// <summary>
        /// Returns false with number at 0 for null, empty or unparsable text, including values
        /// beyond the Int32 range.
        /// </summary>
        public static bool IntgerFromString(string text, out int number)
        {
            number = 0;

            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    number = Int32.Parse(text);
                    return true;
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                }
            }
            return false;
        }

        /// <summary>
        /// Reverses by UTF-16 code unit, so "abc" gives "cba"; null input throws.
        /// </summary>
        public static string DoConversionRevStr(string s)
        {
            char[] arr = s.ToCharArray();
            Array.Reverse(arr);
            return new string(arr);
        }
    }
}
