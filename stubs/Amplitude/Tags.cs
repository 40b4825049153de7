// Stand-in for the framework's Amplitude.Tags: a set of names, written as one comma-separated
// string.
using System;
using System.Collections.Generic;
using Amplitude.Serialization;

namespace Amplitude {
	public class Tags : ISerializable {
		private readonly List<string> tags = new List<string>();

		public static explicit operator Tags(string value) {
			Tags tags = new Tags();
			tags.Parse(value);
			return tags;
		}

		public bool Contains(StaticString tag) {
			return this.tags.Contains(tag);
		}

		public void Add(StaticString tag) {
			if (!this.Contains(tag)) {
				this.tags.Add(tag);
			}
		}

		public void Remove(StaticString tag) {
			this.tags.Remove(tag);
		}

		public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
			string value = serializer.SerializeAttribute<string>("Value", this.ToString());
			if (serializer.Mode == Serializer.SerializationMode.Read) {
				this.Parse(value);
			}
		}

		public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		}

		public override string ToString() {
			return string.Join(",", this.tags);
		}

		private void Parse(string value) {
			this.tags.Clear();
			if (value != null) {
				this.tags.AddRange(value.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));
			}
		}
	}
}
