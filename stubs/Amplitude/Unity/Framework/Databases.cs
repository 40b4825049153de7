// Stand-in for the framework's Databases: the datatables, read from XML files. A file is named
// after the element type of its database and holds a Datatable root whose children are named after
// their own element types. Each element read gets its PostDeserialization call, then joins the
// database unless one of that name is there already. Touch puts a redefined element in the place of
// the one of the same name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace Amplitude.Unity.Framework {
	public static class Databases {
		private static readonly Dictionary<Type, object> databases = new Dictionary<Type, object>();
		private static readonly Dictionary<string, XmlSerializer> serializers = new Dictionary<string, XmlSerializer>();

		public static IDatabase<T> GetDatabase<T>(bool createIfMissing = false) where T : DatatableElement {
			object database;
			if (!Databases.databases.TryGetValue(typeof(T), out database) && createIfMissing) {
				database = new Database<T>();
				Databases.databases.Add(typeof(T), database);
			}
			return (IDatabase<T>)database;
		}

		public static void LoadDatatables(string folder) {
			MethodInfo load = typeof(Databases).GetMethod("LoadDatatable", BindingFlags.NonPublic | BindingFlags.Static);
			foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(file => file, StringComparer.Ordinal)) {
				Type type = Databases.FindType(System.IO.Path.GetFileNameWithoutExtension(file));
				load.MakeGenericMethod(type).Invoke(null, new object[] { file });
			}
		}

		private static void LoadDatatable<T>(string file) where T : DatatableElement {
			IDatabase<T> database = Databases.GetDatabase<T>(true);
			using (XmlReader reader = XmlReader.Create(file, new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true, XmlResolver = null })) {
				reader.MoveToContent();
				if (reader.IsEmptyElement) {
					return;
				}
				reader.Read();
				while (reader.MoveToContent() == XmlNodeType.Element) {
					XmlSerializer serializer;
					if (!Databases.serializers.TryGetValue(reader.LocalName, out serializer)) {
						serializer = new XmlSerializer(Databases.FindType(reader.LocalName), new XmlRootAttribute(reader.LocalName));
						Databases.serializers.Add(reader.LocalName, serializer);
					}
					T element = (T)serializer.Deserialize(reader);
					element.PostDeserialization();
					if (!database.ContainsKey(element.Name)) {
						database.Add(element);
					}
				}
			}
		}

		private static Type FindType(string name) {
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				foreach (Type type in assembly.GetTypes()) {
					if (type.Name == name && typeof(DatatableElement).IsAssignableFrom(type)) {
						return type;
					}
				}
			}
			throw new InvalidOperationException(string.Format("No datatable element type is named '{0}'.", name));
		}

		private class Database<T> : IDatabase<T> where T : DatatableElement {
			private readonly Dictionary<StaticString, T> elements = new Dictionary<StaticString, T>();

			public bool ContainsKey(StaticString key) {
				return this.elements.ContainsKey(key);
			}

			public void Add(T element) {
				this.elements.Add(element.Name, element);
			}

			public void Touch(T element) {
				this.elements[element.Name] = element;
			}

			public T GetValue(StaticString key) {
				T element;
				this.elements.TryGetValue(key, out element);
				return element;
			}

			public bool TryGetValue(StaticString key, out T element) {
				return this.elements.TryGetValue(key, out element);
			}

			public T[] GetValues() {
				return this.elements.Values.ToArray();
			}

			public IEnumerator<T> GetEnumerator() {
				return this.elements.Values.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
				return this.GetEnumerator();
			}
		}
	}
}
