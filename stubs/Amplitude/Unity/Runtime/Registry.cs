// Stand-in for the framework's registry: the settings by path ("Gameplay/.../Name"), read from an
// XML file whose elements nest as the parts of the path (or from none: an empty registry); a path
// that is not there gives the caller's default. A value set is kept at its path until it is removed.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Amplitude.Unity.Runtime {
	public class Registry {
		private readonly XElement root;

		public Registry(string file) {
			this.root = XDocument.Load(file).Root;
		}

		public Registry() {
			this.root = new XElement("Registry");
		}

		public void SetValue<T>(StaticString path, T value) {
			XElement element = this.root;
			foreach (string part in ((string)path).Split('/')) {
				if (element.Element(part) == null) {
					element.Add(new XElement(part));
				}
				element = element.Element(part);
			}
			element.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public T GetValue<T>(StaticString path) {
			return this.GetValue<T>(path, default(T));
		}

		public T GetValue<T>(StaticString path, T defaultValue) {
			XElement element = this.Find(path);
			return element != null ? (T)Convert.ChangeType(element.Value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
		}

		/// <summary>The value at the path goes, with those under it.</summary>
		public void RemoveValue(StaticString path) {
			XElement element = this.Find(path);
			if (element != null) {
				element.Remove();
			}
		}

		private XElement Find(StaticString path) {
			XElement element = this.root;
			foreach (string part in ((string)path).Split('/')) {
				element = element != null ? element.Element(part) : null;
			}
			return element;
		}
	}
}
