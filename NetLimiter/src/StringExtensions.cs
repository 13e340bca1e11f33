using System.Text;
using System.Xml;

namespace NetLimiter
{
    public static class StringExtensions
    {
        /// <summary>
        /// Drops the characters XML cannot hold (control characters, lone surrogates), so the text
        /// can go through a data contract.
        /// </summary>
        public static string MakeXmlValid(this string str)
        {
            var res = new StringBuilder(str.Length);

            for (int i = 0; i < str.Length; i++)
            {
                if (XmlConvert.IsXmlChar(str[i]))
                    res.Append(str[i]);
                else if (i + 1 < str.Length && XmlConvert.IsXmlSurrogatePair(str[i + 1], str[i]))
                    res.Append(str[i]).Append(str[++i]);
            }

            return res.ToString();
        }
    }
}
