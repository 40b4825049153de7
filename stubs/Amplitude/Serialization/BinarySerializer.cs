// Stand-in for the framework's BinarySerializer: writes the values in order, or reads them back in
// the same order; the names are not stored. It handles the primitive types, strings, enums,
// StaticString, arrays, lists, dictionaries and ISerializable objects, whose type and version are
// stored; an object may also be read back into one that exists, and a dictionary that it is handed
// is filled with what it reads.
using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace Amplitude.Serialization {
	public class BinarySerializer : Serializer, IDisposable {
		private readonly BinaryReader reader;
		private readonly BinaryWriter writer;

		public BinarySerializer(Stream stream, SerializationMode mode, Settings settings) : base(mode) {
			if (mode == SerializationMode.Read) {
				this.reader = new BinaryReader(stream, System.Text.Encoding.UTF8, settings.LeaveOpen);
			} else {
				this.writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, settings.LeaveOpen);
			}
		}

		public override T SerializeAttribute<T>(string name, T value) {
			return this.SerializeElement<T>(name, value);
		}

		public override T SerializeElement<T>(string name, T value) {
			if (this.Mode == SerializationMode.Read) {
				return (T)this.Read(typeof(T), value as IDictionary);
			}
			this.Write(typeof(T), value);
			return value;
		}

		public override void Dispose() {
			if (this.writer != null) {
				this.writer.Dispose();
			} else {
				this.reader.Dispose();
			}
		}

		/// <summary>Writes the object with its version, or reads what was written into the object given.</summary>
		public void SerializeInPlace(ISerializable serializable) {
			VersionProvider versionProvider = this.Mode == SerializationMode.Read ? new VersionProvider(this.reader.ReadInt32()) : new VersionProvider(serializable.GetType());
			if (this.Mode == SerializationMode.Write) {
				this.writer.Write(versionProvider.Version);
			}
			serializable.SerializeAttributes(this, versionProvider);
			serializable.SerializeElements(this, versionProvider);
		}

		private void Write(Type type, object value) {
			if (type.IsEnum) {
				this.writer.Write(Convert.ToInt64(value));
				return;
			}
			if (type == typeof(float) || type == typeof(double)) {
				this.writer.Write(Convert.ToDouble(value));
				return;
			}
			if (type.IsPrimitive) {
				this.writer.Write(Convert.ToDecimal(value));
				return;
			}
			this.writer.Write(value != null);
			if (value == null) {
				return;
			}
			if (type == typeof(string) || type == typeof(StaticString)) {
				this.writer.Write(value.ToString());
			} else if (type.IsArray) {
				Array array = (Array)value;
				this.writer.Write(array.Length);
				foreach (object element in array) {
					this.Write(type.GetElementType(), element);
				}
			} else if (value is IList) {
				IList list = (IList)value;
				this.writer.Write(list.Count);
				foreach (object element in list) {
					this.Write(type.GetGenericArguments()[0], element);
				}
			} else if (value is IDictionary) {
				IDictionary dictionary = (IDictionary)value;
				Type[] arguments = type.GetGenericArguments();
				this.writer.Write(dictionary.Count);
				foreach (DictionaryEntry entry in dictionary) {
					this.Write(arguments[0], entry.Key);
					this.Write(arguments[1], entry.Value);
				}
			} else {
				this.writer.Write(value.GetType().AssemblyQualifiedName);
				this.SerializeInPlace((ISerializable)value);
			}
		}

		private object Read(Type type, IDictionary into = null) {
			if (type.IsEnum) {
				return Enum.ToObject(type, this.reader.ReadInt64());
			}
			if (type == typeof(float) || type == typeof(double)) {
				return Convert.ChangeType(this.reader.ReadDouble(), type);
			}
			if (type.IsPrimitive) {
				return Convert.ChangeType(this.reader.ReadDecimal(), type);
			}
			if (!this.reader.ReadBoolean()) {
				return null;
			}
			if (type == typeof(string)) {
				return this.reader.ReadString();
			}
			if (type == typeof(StaticString)) {
				return new StaticString(this.reader.ReadString());
			}
			if (type.IsArray) {
				Array array = Array.CreateInstance(type.GetElementType(), this.reader.ReadInt32());
				for (int i = 0; i < array.Length; i++) {
					array.SetValue(this.Read(type.GetElementType()), i);
				}
				return array;
			}
			if (typeof(IList).IsAssignableFrom(type)) {
				IList list = (IList)Activator.CreateInstance(type);
				for (int count = this.reader.ReadInt32(); count > 0; count--) {
					list.Add(this.Read(type.GetGenericArguments()[0]));
				}
				return list;
			}
			if (typeof(IDictionary).IsAssignableFrom(type)) {
				IDictionary dictionary = into ?? (IDictionary)Activator.CreateInstance(type);
				dictionary.Clear();
				Type[] arguments = type.GetGenericArguments();
				for (int count = this.reader.ReadInt32(); count > 0; count--) {
					object key = this.Read(arguments[0]);
					dictionary.Add(key, this.Read(arguments[1]));
				}
				return dictionary;
			}
			ISerializable serializable = (ISerializable)Activator.CreateInstance(Type.GetType(this.reader.ReadString(), true), true);
			this.SerializeInPlace(serializable);
			return serializable;
		}

		public class Settings {
			public Settings(bool leaveOpen) {
				this.LeaveOpen = leaveOpen;
			}

			public bool LeaveOpen { get; private set; }
		}

		private class VersionProvider : IVersionProvider {
			public VersionProvider(int version) {
				this.Version = version;
			}

			public VersionProvider(Type type) {
				SerializationVersionAttribute attribute = type.GetCustomAttribute<SerializationVersionAttribute>(true);
				this.Version = attribute != null ? attribute.Version : 0;
			}

			public int Version { get; private set; }

			public uint GetVersionNumber() {
				return (uint)this.Version;
			}
		}
	}
}
