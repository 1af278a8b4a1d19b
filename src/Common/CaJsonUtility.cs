using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace UtilitiesPartModeler.Common
{
    /// <summary>
    /// Class that provides JSON services. 
    /// </summary>
    /// <typeparam name="T">An instance of DTP dataContract type.</typeparam>
    internal class CaJsonUtility<T> where T : class
    {
        /// <summary>
        /// Serializes the given object to a JSON file.
        /// </summary>
        /// <param name="rootDocument">An instance of object to be serialized to JSON.</param>
        /// <param name="outputFileName">The name of the output JSON file.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool Serialize(T rootDocument, string outputFileName)
        {
            try
            {
                // A null object returns false without creating or truncating the output file.
                if (rootDocument == null)
                {
                    return false;
                }

                var serializer = new DataContractJsonSerializer(typeof(T));
                // FileMode.Create overwrites any existing file. If WriteObject throws, the file is
                // left partly written and the method returns false.
                using (FileStream outStream = new FileStream(outputFileName, FileMode.Create, FileAccess.Write))
                {
                    if (outStream != null)
                    {
                        serializer.WriteObject(outStream, rootDocument);
                    }
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Serializes the given object to a JSON string.
        /// </summary>
        /// <param name="rootDocument">An instance of object to be serialized to JSON.</param>
        /// <param name="encoding">The text encoding to use.</param>
        /// <returns>The JSON string if successful, otherwise an empty string.</returns>
        public string Serialize(T rootDocument, Encoding encoding)
        {
            // Every failure, including a bad encoding, is swallowed, so callers cannot tell null
            // input from an error: both give an empty string.
            try
            {
                if (rootDocument == null)
                {
                    return string.Empty;
                }

                var serializer = new DataContractJsonSerializer(typeof(T));
                using (MemoryStream outStream = new MemoryStream())
                {
                    serializer.WriteObject(outStream, rootDocument);
                    // DataContractJsonSerializer writes UTF-8, so an encoding other than UTF-8 can
                    // garble non-ASCII text.
                    return encoding.GetString(outStream.ToArray());
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Deserialize the given JSON file to an instance of the 
        /// dataContract defined type.
        /// </summary>
        /// <param name="inputJSONFileName">The input JSON file name.</param>
        /// <returns>The deserialized object if successful, otherwise null.</returns>
        public T Deserialize(string inputJSONFileName)
        {
            // A missing file, a locked file or JSON that does not match the contract all return
            // null the same way.
            try
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                T returnObj;
                using (FileStream inStream = new FileStream(inputJSONFileName, FileMode.Open, FileAccess.Read))
                {
                    // The cast gives null rather than throwing if the JSON deserializes to another
                    // type.
                    returnObj = serializer.ReadObject(inStream) as T;
                }

                return returnObj;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Deserialize the given JSON file to an instance of the 
        /// dataContract defined type.
        /// </summary>
        /// <param name="inputStream">The input JSON file Stream.</param>
        /// <returns>The deserialized object if successful, otherwise null.</returns>
        public T Deserialize(Stream inputStream)
        {
            // The stream is not disposed here; the caller keeps ownership and must close it.
            try
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                var returnObj = serializer.ReadObject(inputStream) as T;

                return returnObj;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Deserialize the given JSON to an instance of the 
        /// dataContract defined type.
        /// </summary>
        /// <param name="inputJSON">The input JSON string.</param>
        /// <param name="encoding">The text encoding to use.</param>
        /// <returns>The deserialized object if successful, otherwise null.</returns>
        public T Deserialize(string inputJSON, Encoding encoding)
        {
            try
            {
                // Null or empty input returns null without creating a serializer.
                if (string.IsNullOrEmpty(inputJSON))
                {
                    return null;
                }

                var serializer = new DataContractJsonSerializer(typeof(T));
                using (MemoryStream inStream = new MemoryStream(encoding.GetBytes(inputJSON)))
                {
                    var returnObj = serializer.ReadObject(inStream) as T;
                    return returnObj;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
