using System.IO;

namespace BRASATEC.Data.IO
{
    /// <summary>
    /// Values written one after another into memory, as BinaryWriter writes them: little-endian
    /// numbers, a bool as one byte, a string as its length-prefixed UTF-8 bytes. A BinaryReader
    /// reads them back in the same order.
    /// </summary>
    public class MemoryFile
    {
        private readonly MemoryStream oStream = new MemoryStream();
        private readonly BinaryWriter oWriter;

        public MemoryFile()
        {
            oWriter = new BinaryWriter(oStream);
        }

        public void Write(uint uValue) { oWriter.Write(uValue); }
        public void Write(int iValue) { oWriter.Write(iValue); }
        public void Write(short sValue) { oWriter.Write(sValue); }
        public void Write(double dValue) { oWriter.Write(dValue); }
        public void Write(bool bValue) { oWriter.Write(bValue); }
        public void Write(string strValue) { oWriter.Write(strValue); }

        /// <summary>
        /// Everything written so far.
        /// </summary>
        public byte[] BufferContents
        {
            get
            {
                oWriter.Flush();
                return oStream.ToArray();
            }
        }
    }
}
