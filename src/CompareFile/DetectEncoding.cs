/*
 * Picks a text encoding for a file by reading all of its bytes. It first matches a UTF-16
 * little-endian, UTF-16 big-endian or UTF-8 byte order mark, then asks the Ude CharsetDetector to
 * judge the whole content. It falls back to Shift_JIS when the detector reports no charset.
 */
using System.IO;
using System.Text;
using Ude;

namespace CompareFile
{
    class DetectEncoding
    {
        public static Encoding DetectFileEncoding(string filePath)
		{
            byte[] buffer = File.ReadAllBytes(filePath);

            // BOM check
            if (buffer.Length >= 2)
            {
                if (buffer[0] == 0xFF && buffer[1] == 0xFE) return Encoding.Unicode;       // UTF-16LE
                if (buffer[0] == 0xFE && buffer[1] == 0xFF) return Encoding.BigEndianUnicode; // UTF-16BE
                // The UTF-8 mark needs three bytes, so it is tested inside the two-byte guard; a
                // one-byte file skips every mark check.
                if (buffer.Length >= 3 &&
                    buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
                    return Encoding.UTF8;
            }

            // Only reached when no mark matched; DataEnd must follow Feed before Charset is read.
            CharsetDetector cdet = new CharsetDetector();
            cdet.Feed(buffer, 0, buffer.Length);
            cdet.DataEnd();

            if (cdet.Charset != null)
            {
                return Encoding.GetEncoding(cdet.Charset);
            }

            // 完全にダメな場合は Shift_JIS にフォールバック
            return Encoding.GetEncoding("Shift_JIS");

	    } // end of static function DetectFileEncoding
    } // end of class DetectEncoding
}
