using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace Zalvalix.DataModel.Common.DistoFileSerialization
{
	/// <summary>
	/// Reads and writes a whole DistoFile as XML through one shared serializer instance.
	/// </summary>
	public class DistoFileSerializer
	{
		public void Serialize(Zalvalix.DataModel.Common.DistoFileModel.DistoFile file, Stream stream)
		{
			// Empty namespaces keep xmlns declarations off the root element.
			_serializer.Serialize(stream, file, XmlSerializerHelper.GetEmptyNamespaces());
		}

		/// <summary>
		/// Restores a disto document from a serialized text. 
		/// </summary>
		/// <param name="serializedText">serialized text. Usually contents of a .disto file</param>
		/// <returns>Restored document</returns>
		public Zalvalix.DataModel.Common.DistoFileModel.DistoFile Deserialize(string serializedText)
		{
			return XmlSerializerHelper.Deserialize<Zalvalix.DataModel.Common.DistoFileModel.DistoFile>(_serializer, serializedText);
		}

		/// <summary>
		/// Restores a disto document from the Stream content. 
		/// </summary>
		/// <param name="stream"></param>
		/// <returns>Restored document</returns>
		public Zalvalix.DataModel.Common.DistoFileModel.DistoFile Deserialize(Stream stream)
		{
			// Throws if the stream holds no root element of the expected name; the cast cannot
			// fail because the serializer is built for DistoFile.
			return (Zalvalix.DataModel.Common.DistoFileModel.DistoFile)_serializer.Deserialize(stream);
		}

		/// <summary>
		/// MetaDataCollection is passed as an extra type so the serializer knows it when it meets
		/// it inside the file graph.
		/// </summary>
		private readonly XmlSerializer _serializer = new XmlSerializer(typeof(Zalvalix.DataModel.Common.DistoFileModel.DistoFile), new[] { typeof(Zalvalix.DataModel.Common.DistoFileModel.MetaDataCollection) });
	}
	/// <summary>
	/// Helper class for serializing and deserializing objects
	/// </summary>
	public class XmlSerializerHelper
	{
		/// <summary>
		/// Serializes an object to a string.
		/// </summary>
		/// <param name="serializer">
		/// XmlSerializer instance that is used for serialization.
		/// </param>
		/// <param name="objectToBeSerialized">
		/// An object that will be serialized
		/// </param>
		/// <returns>
		/// Serialized object as a <see cref="string"/>
		/// </returns>
		public static string SerializeWithoutNamespace(XmlSerializer serializer, object objectToBeSerialized)
		{
			// An empty prefix mapped to an empty namespace suppresses the default xsi and xsd
			// declarations.
			XmlSerializerNamespaces xmlNamespace = GetEmptyNamespaces();
			using (Stream stream = new MemoryStream())
			{
				serializer.Serialize(stream, objectToBeSerialized, xmlNamespace);
				return GetText(stream);
			}
		}

		/// <summary>
		/// Gets text from stream
		/// </summary>
		/// <param name="stream">stream that will be read</param>
		/// <returns></returns>
		public static string GetText(Stream stream)
		{
			// Rewinds first, because after Serialize the position is at the end and ReadToEnd
			// would return an empty string.
			stream.Position = 0;
			// Disposing the reader also closes the stream, so the stream cannot be used after this
			// call.
			using (TextReader reader = new StreamReader(stream))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Gets empty namespaces, so that no namespaces are serialized in the XML file.
		/// This might be necessary when generating XSLT-files that must not contain namespace specifier
		/// </summary>
		/// <returns>Empty namespace</returns>
		public static XmlSerializerNamespaces GetEmptyNamespaces()
		{
			XmlSerializerNamespaces xmlNamespace = new XmlSerializerNamespaces();
			xmlNamespace.Add(string.Empty, string.Empty);
			return xmlNamespace;
		}

		/// <summary>
		/// Returns a serialized object from <see cref="string"/>
		/// </summary>
		/// <typeparam name="T">Type of serialized object</typeparam>
		/// <param name="serializer">XmlSerializer instance that is used for deserialization</param>
		/// <param name="serializedData">Data to be deserialized as an Object</param>
		/// <returns>Instance of a type <typeparamref name="T"/></returns>
		public static T Deserialize<T>(XmlSerializer serializer, string serializedData)
		{
			using (Stream stream = CreateStreamFromString(serializedData))
			{
				return (T)serializer.Deserialize(stream);
			}
		}

		/// <summary>
		/// create a stream from the given string
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static Stream CreateStreamFromString(string s)
		{
			// The caller owns the returned stream; the writer is left undisposed on purpose, since
			// disposing it would close the stream.
			MemoryStream stream = new MemoryStream();
			// This encoder writes a UTF-8 byte order mark at the start of the stream.
			StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
			writer.Write(s);
			writer.Flush();
			// Rewinds so the reader starts at the first written byte rather than at the end.
			stream.Position = 0;
			return stream;
		}
	}
}
