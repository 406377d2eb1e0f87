/// <summary>
/// ZLIB, DEFLATE and GZIP take the values 1950, 1951 and 1952, so no member is zero.
/// </summary>
enum ZlibStreamFlavor
{
	ZLIB = 1950,
	DEFLATE,
	GZIP
}
