/*
 * Hashes an object to an int by serializing it with BinaryFormatter and running Jenkins'
 * one-at-a-time hash over the bytes. A null object, or one that fails to serialize, gives 0, since
 * null bytes hash like an empty array and the final mixing keeps 0 at 0.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CYVIVEX.Utility
{
	public class HashCodeUtility
	{

		/// <summary>
		/// Computes the hash code.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns></returns>
		public static int GetHashCode(object obj)
		{
			var hash = 0;
			if (obj != null)
			{
				hash = CalculateJenkinsHash(ObjectToByteArray(obj));
			}
			return hash;
		}

		/// <summary>
		/// Objects to byte array.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns></returns>
		private static byte[] ObjectToByteArray(object obj)
		{
			if (obj != null)
			{
				try
				{
					var bf = new BinaryFormatter();
					var ms = new MemoryStream();
					bf.Serialize(ms, obj);
					var result = new byte[ms.Length];
					// Serialize leaves the stream at its end, so it must rewind before reading
					// back.
					ms.Seek(0, SeekOrigin.Begin);
					ms.Read(result, 0, result.Length);
					ms.Close();
					return result;
				}
				catch (Exception)
				{
				}
			}
			return null;
		}

		/// <summary>
		/// http://en.wikipedia.org/wiki/Jenkins_hash_function
		/// </summary>
		public static int CalculateJenkinsHash(byte[] bytes)
		{
			var i = 0;
			var hash = 0;
			var length = bytes == null ? 0 : bytes.Length;
			while (i < length)
			{
				hash += bytes[i];
				// int arithmetic wraps on overflow here unless checked arithmetic is on, and >>
				// keeps the sign bit.
				hash += (hash << 10);
				hash ^= (hash >> 6);
				i++;
			}

			hash += (hash << 3);
			hash ^= (hash >> 11);
			hash += (hash << 15);

			return hash;
		}
	}
}
