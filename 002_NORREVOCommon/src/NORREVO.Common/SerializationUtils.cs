/*
 * Converts objects to and from XML with XmlSerializer, as strings, as plain files, or as files
 * encrypted with AES. The encrypted pair take a secret string and an IV string, which GetTransform
 * stretches with the class's fixed salt into the AES key and IV, so a file can be read back only
 * with the same two strings it was written with. EncryptString stands apart: it takes a raw key
 * and IV and returns the ciphertext bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace NORREVO.Common
{
    public class SerializationUtils
    {
        public static string SerializeToXmlString(object obj)
        {
            // Uses the object's runtime type, so obj must not be null; the generic overload uses
            // the declared type T instead.
            XmlSerializer xs = new XmlSerializer(obj.GetType());
            StringWriter tw;

            tw = new StringWriter();
            xs.Serialize(tw, obj);

            return tw.ToString();
        }

        public static object DeserializeFromXmlString(string xml, Type objectType)
        {
            XmlSerializer xs = new XmlSerializer(objectType);

            using (StringReader sr = new StringReader(xml))
            {
                return xs.Deserialize(sr);
            }
        }
        
        public static string SerializeToXmlString<T>(T obj)
        {
            XmlSerializer xs = new XmlSerializer(typeof(T));
            StringWriter tw;

            tw = new StringWriter();
            xs.Serialize(tw, obj);
            
            return tw.ToString();
        }

        public static T DeserializeFromXmlString<T>(string xml)
        {
            XmlSerializer xs = new XmlSerializer(typeof(T));

            using (StringReader sr = new StringReader(xml))
            {
                return (T)xs.Deserialize(sr);
            }
        }
        
        public static bool SerializeToXmlFile<T>(T obj, string filename, bool overWrite = false)
        {
            XmlSerializer xs = new XmlSerializer(typeof(T));
            StringWriter tw = new StringWriter();
            // Serialization runs before the existence check, so if it throws, any existing file is
            // left untouched.
            xs.Serialize(tw, obj);
            string serializedXml = tw.ToString();

            if (File.Exists(filename) && !overWrite)
            {
                throw new Exception("The file exists and the overwrite flag was not set.");
            }

            // With append set to false an existing file is truncated when overWrite permits it.
            // The method returns true or throws, and never returns false.
            using (StreamWriter writer = new StreamWriter(filename, false))
            {
                writer.Write(serializedXml);
            }

            return true;
        }
        
        public static T DeserializeFromXmlFile<T>(string filename)
        {
            string xmlString = string.Empty;

            // The whole file is read into memory before deserializing, and a missing file throws
            // instead of returning a default.
            if(File.Exists(filename))
            {
                using (StreamReader sr = new StreamReader(filename))
                {
                    xmlString = sr.ReadToEnd();
                }

                XmlSerializer xs = new XmlSerializer(typeof(T));

                using (StringReader sr = new StringReader(xmlString))
                {
                    return (T)xs.Deserialize(sr);
                }
            }
            else
            {
                throw new Exception("The filename specified does not exist.");
            }
        }

        public static bool ProtectSerializeToXmlFile<T>(T obj, string filename, string sharedSecret, string iv, bool overWrite = false)
        {
            if (File.Exists(filename) && !overWrite)
            {
                throw new Exception("The file exists and the overwrite flag was not set.");
            }

            // FileMode.Create truncates any existing file. Disposing the CryptoStream writes the
            // final padded block before the file is closed.
            using (FileStream fsEncrypted = new FileStream(filename, FileMode.Create))
            {
                using (CryptoStream encryptor = new CryptoStream(fsEncrypted, GetTransform(sharedSecret, iv, false), CryptoStreamMode.Write))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(T));
                    ser.Serialize(encryptor, obj);
                }

                fsEncrypted.Close();
            }

            return true;
        }

        
        public static T ProtectDeserializeFromXmlFile<T>(string filename, string sharedSecret, string iv)
        {
            using (FileStream fsEncrypted = File.Open(filename, FileMode.Open))
            {
                // The secret and IV strings must match the ones given to
                // ProtectSerializeToXmlFile, or decryption or XML parsing fails.
                using (CryptoStream decryptor = new CryptoStream(fsEncrypted, GetTransform(sharedSecret, iv, true), CryptoStreamMode.Read))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(T));
                    return (T)ser.Deserialize(decryptor);
                }
            }
        }

        /// <summary>
        /// Salt for both derivations in GetTransform; changing it makes every file already written
        /// by ProtectSerializeToXmlFile unreadable.
        /// </summary>
        private static byte[] _salt = Encoding.ASCII.GetBytes("$#!NORREVORules$#!");

		public static ICryptoTransform GetTransform(string sharedSecret, string iv, bool decrypt = false)
		{
			// Rfc2898DeriveBytes (PBKDF2) gives the same bytes for the same string and salt, which
			// is what lets a later call rebuild the same key and IV.
			var key = new Rfc2898DeriveBytes(sharedSecret, _salt);
			var ivDeriv = new Rfc2898DeriveBytes(iv, _salt);

			var aes = Aes.Create("AesManaged");
			// Byte counts come from the AES instance: its default 256-bit key and 128-bit block
			// give 32 key bytes and 16 IV bytes.
			aes.Key = key.GetBytes(Convert.ToInt32(aes.KeySize / 8));
			aes.IV = ivDeriv.GetBytes(Convert.ToInt32(aes.BlockSize / 8));

			if (decrypt)
			{
				return aes.CreateDecryptor();
			}

			return aes.CreateEncryptor();
		}

		public static byte[] EncryptString(string plainText, byte[] Key, byte[] IV)
        {
			// Empty plaintext is rejected with the same ArgumentNullException as null.
			if (plainText == null || plainText.Length <= 0)
			{
				throw new ArgumentNullException("plainText");
			}

			if (Key == null || Key.Length == 0)
			{
				throw new ArgumentNullException("Key");
			}

			if (IV == null || IV.Length == 0)
			{
				throw new ArgumentNullException("IV");
			}

			// Create an Aes object
			// with the specified key and IV.

			using (var aes = Aes.Create("AesManaged"))
			{
				aes.Key = Key;
				aes.IV = IV;

				// Create an encryptor to perform the stream transform.
				var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

				using (var ms = new MemoryStream())
				{
					using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
					{
						using (StreamWriter writer = new StreamWriter(cs))
						{
							writer.Write(plainText);
						}

                        // Disposing the writer has already disposed the CryptoStream, which
                        // flushed the final block into ms, so ToArray returns the complete
                        // ciphertext. The text was written with StreamWriter's default UTF-8
                        // encoding.
                        return ms.ToArray();
					}
				}
			}
		}
	}
}
