/*
 * Static wrappers over Ionic.Zlib GZipStream that gzip-compress and decompress byte arrays and
 * strings, returning the library's result unchanged.
 */
using Ionic.Zlib;

class Compressor
{
    public static byte[] CompressBuffer(byte[] data)
    {
        return GZipStream.CompressBuffer(data);
    }

    public static byte[] UncompressBuffer(byte[] data)
    {
        return GZipStream.UncompressBuffer(data);
    }

    public static byte[] CompressString(string data)
    {
        return GZipStream.CompressString(data);
    }

    public static string UncompressString(byte[] data)
    {
        return GZipStream.UncompressString(data);
    }
}
