using System;
using System.Globalization;
using System.IO;

namespace BRASATEC.Data.IO
{
    /// <summary>
    /// Reads a text file token by token, tokens being separated by white space and line ends, or
    /// line by line. Numbers are read in the invariant culture, as the legacy files hold them.
    /// </summary>
    public sealed class TokenFileReader : IDisposable
    {
        private StreamReader oReader;
        private string strLine = string.Empty;
        private int iPos;

        private TokenFileReader()
        {
        }

        public static TokenFileReader Open(string strFile)
        {
            return new TokenFileReader { oReader = new StreamReader(strFile) };
        }

        /// <summary>
        /// Moves to the next token, over blank lines; false at the end of the file.
        /// </summary>
        public bool PeekToken()
        {
            while (true)
            {
                while (iPos < strLine.Length && char.IsWhiteSpace(strLine[iPos]))
                    iPos++;
                if (iPos < strLine.Length)
                    return true;
                strLine = oReader.ReadLine();
                iPos = 0;
                if (strLine == null)
                {
                    strLine = string.Empty;
                    return false;
                }
            }
        }

        public string ReadToken()
        {
            if (!PeekToken())
                throw new EndOfStreamException("The file ended before it was complete.");
            int iStart = iPos;
            while (iPos < strLine.Length && !char.IsWhiteSpace(strLine[iPos]))
                iPos++;
            return strLine.Substring(iStart, iPos - iStart);
        }

        /// <summary>
        /// The rest of the line from the next token on; blank lines are skipped.
        /// </summary>
        public string ReadLine()
        {
            if (!PeekToken())
                throw new EndOfStreamException("The file ended before it was complete.");
            string strRest = strLine.Substring(iPos);
            iPos = strLine.Length;
            return strRest;
        }

        public int ReadInt32()
        {
            return int.Parse(ReadToken(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public double ReadDouble()
        {
            return double.Parse(ReadToken(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a whole number of zero or more; the item name goes into the error message.
        /// </summary>
        public int GetPositiveInteger(string strItemName)
        {
            int iValue;
            string strToken = PeekToken() ? ReadToken() : null;
            if (!int.TryParse(strToken, NumberStyles.None, CultureInfo.InvariantCulture, out iValue))
                throw new FormatException(string.Format("The {0} ('{1}') is not a whole number of zero or more.", strItemName, strToken));
            return iValue;
        }

        /// <summary>
        /// Reads a number; the item name goes into the error message.
        /// </summary>
        public double GetNumber(string strItemName)
        {
            double dValue;
            string strToken = PeekToken() ? ReadToken() : null;
            if (!double.TryParse(strToken, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
                throw new FormatException(string.Format("The {0} ('{1}') is not a number.", strItemName, strToken));
            return dValue;
        }

        public void Close()
        {
            oReader.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
