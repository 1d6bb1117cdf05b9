/*
 * Settings for zlib streams: compression strategy, direction, and an internal ZLIB, DEFLATE or
 * GZIP flavor.
 */
namespace UniWeb.Zlib
{
    public enum CompressionStrategy
    {
        DEFAULT = 0,
        FILTERED = 1,
        HUFFMAN_ONLY = 2
    }

    public enum CompressionMode
    {
        Compress = 0,
        Decompress = 1
    }

    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
}
