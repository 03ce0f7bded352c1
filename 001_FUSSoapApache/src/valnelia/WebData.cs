/*
 * Downloads a resource into memory in reads of up to 1024 bytes and raises the static
 * bytesDownloaded event with progress. It then either writes the bytes to a file or decodes them
 * as UTF-8 text. Both methods catch every exception and report failure by returning false.
 */
using System;
using System.IO;
using System.Net;

namespace valnelia
{
    internal class webdata
    {

        /// <summary>
        /// Static, so every download in the process reports to the same subscribers; it is checked
        /// for null before each raise.
        /// </summary>
        public static event BytesDownloadedEventHandler bytesDownloaded;   
        /// <summary>
        /// The request address is URL + file and the output path is targetFolder + file, both
        /// joined by plain concatenation, so URL and targetFolder must already end with their
        /// separators. FileMode.Create replaces an existing file.
        /// </summary>
        public static bool downloadFromWeb(string URL, string file, string targetFolder)
        {
            try
            {
                byte[] s = new byte[0];

                WebRequest request = WebRequest.Create(URL + file);
                WebResponse response = request.GetResponse();
                Stream resStream = response.GetResponseStream();
                byte[] buffer = new byte[1024];
                // ContentLength is -1 when the server sends no length, so total can be -1 in the
                // events.
                int totalSize = (int)response.ContentLength;

                ByteArgs args = new ByteArgs();
                args.downloaded = 0;
                args.total = totalSize;
                // The event is raised once with 0 before reading, once per chunk with the running
                // count, and once more at the end with downloaded set to total. For reads of 1024,
                // 1024 and 452 bytes of a 2500-byte body, the values are 0, 1024, 2048, 2500,
                // 2500.
                if (bytesDownloaded != null) bytesDownloaded(args);
                MemoryStream ms = new MemoryStream();
                while (true)
                {
                    int i = resStream.Read(buffer, 0, buffer.Length);
                    if (i == 0)
                    {
                        args.downloaded = totalSize;
                        args.total = totalSize;

                        if (bytesDownloaded != null) bytesDownloaded(args);
                        break;
                    }
                    ms.Write(buffer, 0, i);
                    args.downloaded += i;
                    args.total = totalSize;

                    if (bytesDownloaded != null) bytesDownloaded(args);
                }
                s = ms.ToArray();

                resStream.Close();
                ms.Close();

                // The file is created only after the whole body is in memory, so a failure while
                // reading creates no file.
                FileStream ostream = new FileStream(targetFolder + file, FileMode.Create);
                ostream.Write(s, 0, s.Length);
                ostream.Close();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Does the same transfer as downloadFromWeb but returns the body in strLc as UTF-8 text,
        /// and on failure returns the exception message in srMsg. Both outputs start as empty
        /// strings, so each has a value on either path.
        /// </summary>
        public static bool ReadWebFileToString(string URL, string file, out string srMsg, out string strLc)
        {
            srMsg = strLc = "";

            try
            {
                byte[] s = new byte[0];

                WebRequest request = WebRequest.Create(URL + file);
                WebResponse response = request.GetResponse();
                Stream resStream = response.GetResponseStream();
                byte[] buffer = new byte[1024];
                int totalSize = (int)response.ContentLength;

                ByteArgs args = new ByteArgs();
                args.downloaded = 0;
                args.total = totalSize;
                if (bytesDownloaded != null) bytesDownloaded(args);
                MemoryStream ms = new MemoryStream();
                while (true)
                {
                    int i = resStream.Read(buffer, 0, buffer.Length);
                    if (i == 0)
                    {
                        args.downloaded = totalSize;
                        args.total = totalSize;

                        if (bytesDownloaded != null) bytesDownloaded(args);
                        break;
                    }
                    ms.Write(buffer, 0, i);
                    args.downloaded += i;
                    args.total = totalSize;

                    if (bytesDownloaded != null) bytesDownloaded(args);
                }
                s = ms.ToArray();

                resStream.Close();
                ms.Close();

                strLc = System.Text.Encoding.UTF8.GetString(s);
                return true;
            }
            catch (Exception ex)
            {
                srMsg = ex.Message;
                return false;
            }
        }
    }
}
