using System.IO;
using System.Text;
using Ionic.Zlib;

/// <summary>
/// Gzip through DotNetZip. Decompressing data that is not gzip throws Ionic.Zlib.ZlibException.
/// </summary>
public static class CompressionUtils
{
	/// <summary>
	/// Writes text as UTF-8 into buffer, growing it when too small, and returns the byte count.
	/// </summary>
	public static int GetBytesBuffered(string text, ref byte[] buffer)
	{
		int size = Encoding.UTF8.GetByteCount(text);
		if (buffer == null || buffer.Length < size)
		{
			buffer = new byte[size];
		}
		return Encoding.UTF8.GetBytes(text, 0, text.Length, buffer, 0);
	}

	/// <summary>
	/// Gzips the first size bytes of data.
	/// </summary>
	public static byte[] CompressBinaryGzip(byte[] data, int size)
	{
		using (MemoryStream output = new MemoryStream())
		{
			using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress, CompressionLevel.Default, true))
			{
				gzip.Write(data, 0, size);
			}
			return output.ToArray();
		}
	}

	public static string DecompressTextGzip(byte[] data)
	{
		using (MemoryStream input = new MemoryStream(data))
		using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
		using (MemoryStream output = new MemoryStream())
		{
			gzip.CopyTo(output);
			return Encoding.UTF8.GetString(output.ToArray());
		}
	}
}
