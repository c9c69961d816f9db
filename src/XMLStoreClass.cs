using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;

/// <summary>
/// Records kept as XML files under Application.persistentDataPath, and the encrypted text form of
/// a record the data server sends (AES of the XML, base64).
/// </summary>
[Serializable]
public class XMLStoreClass {

	// The data server's format: AES-256-CBC with this key and IV, PKCS7 padding, base64 text.
	static readonly byte[] KEY = Encoding.ASCII.GetBytes("garden-data-format-key-32-bytes!");
	static readonly byte[] IV = Encoding.ASCII.GetBytes("garden-data-iv16");

	static string FilePath(string fileName) {
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	/// <summary>
	/// The saved record, or null when the file is absent or does not parse.
	/// </summary>
	public static object Load(Type type, string fileName) {
		string path = FilePath(fileName);
		if (!File.Exists(path))
			return null;
		try {
			using (StreamReader reader = new StreamReader(path))
				return new XmlSerializer(type).Deserialize(reader);
		} catch (Exception e) {
			Debug.Log("XML load error " + fileName + ": " + e.Message);
			return null;
		}
	}

	public static void Save(object value, string fileName) {
		Directory.CreateDirectory(Application.persistentDataPath);
		using (StreamWriter writer = new StreamWriter(FilePath(fileName)))
			new XmlSerializer(value.GetType()).Serialize(writer, value);
	}

	/// <summary>
	/// The saved file's content when the file exists; else the value is saved and null comes back.
	/// </summary>
	public static object LoadAndSave(object value, string fileName) {
		if (File.Exists(FilePath(fileName)))
			return Load(value.GetType(), fileName);
		Save(value, fileName);
		return null;
	}

	public static string ToStringEncrypted(object value) {
		StringWriter writer = new StringWriter();
		new XmlSerializer(value.GetType()).Serialize(writer, value);
		using (Aes aes = Aes.Create()) {
			byte[] plain = Encoding.UTF8.GetBytes(writer.ToString());
			return Convert.ToBase64String(aes.CreateEncryptor(KEY, IV).TransformFinalBlock(plain, 0, plain.Length));
		}
	}

	/// <summary>
	/// The record in the encrypted text form, or null when the text does not decrypt or parse.
	/// </summary>
	public static object FromStringEncrypted(Type type, string text) {
		try {
			using (Aes aes = Aes.Create()) {
				byte[] data = Convert.FromBase64String(text);
				byte[] plain = aes.CreateDecryptor(KEY, IV).TransformFinalBlock(data, 0, data.Length);
				return new XmlSerializer(type).Deserialize(new StringReader(Encoding.UTF8.GetString(plain)));
			}
		} catch (Exception e) {
			Debug.Log("XML decrypt error: " + e.Message);
			return null;
		}
	}
}
