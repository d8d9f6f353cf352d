using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace CYVIVEX.Service
{
	/// <summary>
	///
	/// </summary>
	public static class JsonDeserializer
	{
		/// <summary>
		/// Tries to De serialize.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="json">The json.</param>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		public static bool TryDeSerialize<T>(string json, out T result)
		{
			// On any failure, including empty input, malformed JSON or a type mismatch, result
			// stays default(T) and false is returned.
			result = default(T);
			if (!string.IsNullOrEmpty(json))
			{
				try
				{
					var ms = new MemoryStream(Encoding.UTF8.GetBytes(json));
					// DataContractJsonSerializer needs T, or its members, to be data-contract
					// serializable. Otherwise ReadObject throws and the method returns false.
					var serializer = new DataContractJsonSerializer(typeof(T));
					var obj = serializer.ReadObject(ms);
					if (obj != null && obj is T)
					{
						result = (T)obj;
						return true;
					}
				}
				catch (Exception)
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Tries the serialize.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="json">The json.</param>
		/// <returns></returns>
		public static bool TrySerialize<T>(T obj, out string json)
		{
			// Null objects and serialization errors both give false with json left null.
			json = null;

			try
			{
				if (obj != null)
				{
					var serializer = new DataContractJsonSerializer(typeof(T));
					var stream1 = new MemoryStream();
					serializer.WriteObject(stream1, obj);
					// Rewinds so the reader starts at the written JSON rather than at the end.
					stream1.Position = 0;
					StreamReader sr = new StreamReader(stream1);
					json = sr.ReadToEnd();
					sr.Close();
					stream1.Close();
					return true;
				}
			}
			catch (Exception)
			{
			}

			return false;
		}
	}
}
