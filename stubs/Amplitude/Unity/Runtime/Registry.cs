// Stand-in for the framework's registry: the settings by path ("Gameplay/.../Name"), read from an
// XML file whose elements nest as the parts of the path; a path that is not there gives the
// caller's default.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Amplitude.Unity.Runtime {
	public class Registry {
		private readonly XElement root;

		public Registry(string file) {
			this.root = XDocument.Load(file).Root;
		}

		public T GetValue<T>(StaticString path, T defaultValue) {
			XElement element = this.root;
			foreach (string part in ((string)path).Split('/')) {
				element = element.Element(part);
				if (element == null) {
					return defaultValue;
				}
			}
			return (T)Convert.ChangeType(element.Value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
