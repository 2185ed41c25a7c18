// Stands in for the engine's WWWForm: the fields and files of a form to post; sent as multipart when it holds files, else url-encoded.
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private sealed class Part
		{
			public string Name;
			public byte[] Data;
			public string FileName;
			public string MimeType;
			public bool IsFile;
		}

		private readonly List<Part> parts = new List<Part>();
		private readonly string boundary = "stand-in-" + System.Guid.NewGuid().ToString("N");

		public WWWForm()
		{
		}

		public void AddField(string fieldName, string value)
		{
			AddField(fieldName, value, Encoding.UTF8);
		}

		public void AddField(string fieldName, string value, Encoding e)
		{
			// The part type here always names utf-8, and url-encoded forms decode the bytes as
			// UTF-8 again, so another encoding e is not carried through; the engine puts e's
			// WebName in the part type.
			parts.Add(new Part
			{
				Name = fieldName,
				Data = (e ?? Encoding.UTF8).GetBytes(value ?? string.Empty),
				MimeType = "text/plain; charset=\"utf-8\""
			});
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			AddBinaryData(fieldName, contents, null, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			AddBinaryData(fieldName, contents, fileName, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			parts.Add(new Part
			{
				Name = fieldName,
				Data = contents ?? new byte[0],
				FileName = fileName ?? fieldName + ".dat",
				MimeType = mimeType ?? "application/octet-stream",
				IsFile = true
			});
		}

		private bool IsMultipart
		{
			get
			{
				foreach (var part in parts)
				{
					if (part.IsFile)
					{
						return true;
					}
				}
				return false;
			}
		}

		public Dictionary<string, string> headers
		{
			get
			{
				var result = new Dictionary<string, string>();
				result["Content-Type"] = IsMultipart
					? "multipart/form-data; boundary=\"" + boundary + "\""
					: "application/x-www-form-urlencoded";
				return result;
			}
		}

		/// <summary>The body as it is sent.</summary>
		public byte[] data
		{
			get
			{
				using (var content = CreateContent())
				{
					return content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				}
			}
		}

		internal HttpContent CreateContent()
		{
			if (!IsMultipart)
			{
				var pairs = new List<KeyValuePair<string, string>>();
				foreach (var part in parts)
				{
					pairs.Add(new KeyValuePair<string, string>(part.Name, Encoding.UTF8.GetString(part.Data)));
				}
				return new FormUrlEncodedContent(pairs);
			}

			var multipart = new MultipartFormDataContent(boundary);
			foreach (var part in parts)
			{
				var body = new ByteArrayContent(part.Data);
				body.Headers.ContentType = MediaTypeHeaderValue.Parse(part.MimeType);
				if (part.IsFile)
				{
					multipart.Add(body, part.Name, part.FileName);
				}
				else
				{
					multipart.Add(body, part.Name);
				}
			}
			return multipart;
		}
	}
}
