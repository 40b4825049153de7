// Stand-in for the framework's XmlSerializer: writes the values in order, each as an element named
// after it under a root element, or reads them back in the same order. It handles the primitive
// types, enums, strings, StaticString and ISerializable objects, whose type is stored in a Type
// attribute and whose values are nested in their element (their version is not stored); a null
// value is an element with a Null attribute.
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Amplitude.Serialization;

namespace Amplitude.Unity.Xml {
	public class XmlSerializer : Serializer {
		private readonly XmlReader reader;
		private readonly XmlWriter writer;

		public XmlSerializer(Stream stream, SerializationMode mode, Settings settings) : base(mode) {
			if (mode == SerializationMode.Read) {
				this.reader = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = settings.CloseStream, IgnoreWhitespace = true });
				this.reader.ReadStartElement(settings.RootName);
			} else {
				this.writer = XmlWriter.Create(stream, new XmlWriterSettings { CloseOutput = settings.CloseStream, Indent = settings.Indent });
				this.writer.WriteStartElement(settings.RootName);
			}
		}

		public override T SerializeAttribute<T>(string name, T value) {
			return this.SerializeElement<T>(name, value);
		}

		public override T SerializeElement<T>(string name, T value) {
			if (this.Mode == SerializationMode.Read) {
				return (T)this.Read(typeof(T), name);
			}
			this.Write(name, value);
			return value;
		}

		public override void Dispose() {
			if (this.writer != null) {
				this.writer.WriteEndElement();
				this.writer.Dispose();
			} else {
				this.reader.Dispose();
			}
		}

		private void Write(string name, object value) {
			this.writer.WriteStartElement(name);
			if (value == null) {
				this.writer.WriteAttributeString("Null", "true");
			} else if (value is ISerializable) {
				this.writer.WriteAttributeString("Type", value.GetType().AssemblyQualifiedName);
				((ISerializable)value).SerializeAttributes(this, null);
				((ISerializable)value).SerializeElements(this, null);
			} else {
				this.writer.WriteString(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			this.writer.WriteEndElement();
		}

		private object Read(Type type, string name) {
			this.reader.MoveToContent();
			string typeName = this.reader.GetAttribute("Type");
			if (this.reader.GetAttribute("Null") != null) {
				this.reader.Skip();
				return null;
			}
			if (typeName != null) {
				ISerializable serializable = (ISerializable)Activator.CreateInstance(Type.GetType(typeName, true), true);
				bool empty = this.reader.IsEmptyElement;
				this.reader.ReadStartElement(name);
				serializable.SerializeAttributes(this, null);
				serializable.SerializeElements(this, null);
				if (!empty) {
					this.reader.ReadEndElement();
				}
				return serializable;
			}
			string text = this.reader.ReadElementContentAsString(name, string.Empty);
			if (type == typeof(string)) {
				return text;
			}
			if (type == typeof(StaticString)) {
				return new StaticString(text);
			}
			return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		public class Settings {
			public Settings(string rootName, bool indent, bool closeStream) {
				this.RootName = rootName;
				this.Indent = indent;
				this.CloseStream = closeStream;
			}

			public string RootName { get; private set; }

			public bool Indent { get; private set; }

			public bool CloseStream { get; private set; }
		}
	}
}
