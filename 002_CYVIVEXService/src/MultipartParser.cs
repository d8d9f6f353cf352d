using System;
using System.IO;
using System.Text;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Reads a multipart/form-data request body and takes out the bytes of the uploaded file: the part that names
    /// a file name, or else the first part. The body starts with the boundary line; a part's headers end at the
    /// first empty line and its content ends before the next boundary. A body that is not multipart leaves
    /// FileContents null.
    /// </summary>
    public class MultipartParser
    {
        public MultipartParser(Stream stream)
        {
            Parse(ReadAll(stream));
        }

        public byte[] FileContents { get; private set; }

        private static byte[] ReadAll(Stream stream)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        private void Parse(byte[] data)
        {
            // The first line is the delimiter ("--" and the boundary).
            int lineEnd = IndexOf(data, Encoding.ASCII.GetBytes("\r\n"), 0);
            if (lineEnd <= 2 || data[0] != '-' || data[1] != '-')
            {
                return;
            }
            byte[] delimiter = new byte[lineEnd + 2];
            delimiter[0] = (byte)'\r';
            delimiter[1] = (byte)'\n';
            Array.Copy(data, 0, delimiter, 2, lineEnd);

            byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
            int partStart = lineEnd + 2;
            while (partStart < data.Length)
            {
                int contentStart = IndexOf(data, headerEnd, partStart);
                if (contentStart < 0)
                {
                    return;
                }
                string headers = Encoding.UTF8.GetString(data, partStart, contentStart - partStart);
                contentStart += headerEnd.Length;
                int contentEnd = IndexOf(data, delimiter, contentStart);
                if (contentEnd < 0)
                {
                    return;
                }

                bool isFile = headers.IndexOf("filename=", StringComparison.OrdinalIgnoreCase) >= 0;
                if (isFile || FileContents == null)
                {
                    FileContents = new byte[contentEnd - contentStart];
                    Array.Copy(data, contentStart, FileContents, 0, FileContents.Length);
                    if (isFile)
                    {
                        return;
                    }
                }

                // The next part follows the delimiter's line; "--" after the delimiter closes the body.
                partStart = contentEnd + delimiter.Length;
                if (partStart + 1 < data.Length && data[partStart] == '-' && data[partStart + 1] == '-')
                {
                    return;
                }
                partStart += 2;
            }
        }

        private static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
