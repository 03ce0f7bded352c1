namespace valnelia
{
    /// <summary>
    /// Progress of a download, raised by webdata through bytesDownloaded.
    /// </summary>
    public class ByteArgs
    {
        public int downloaded;
        public int total;
    }

    public delegate void BytesDownloadedEventHandler(ByteArgs e);
}
