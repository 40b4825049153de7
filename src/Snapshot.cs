/*
 * A named tree of float properties and child snapshots, both keyed by name. TakeSnapshot gets or
 * creates a child, Write stores a value by overwriting or adding to it, and TryRead reads it back.
 * IsReadOnly blocks Write but not the creation of child snapshots. Either dictionary may be null
 * until something is first written to it.
 */
using Amplitude;
using Amplitude.Serialization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Assertions;

public class Snapshot : ISerializable {
	public enum WriteMode {
		Overwrite,
		Accumulate,
	}

	protected Dictionary<string, float> properties;
	protected Dictionary<string, Snapshot> snapshots;

	/// <summary>
	/// Leaves Name, Tags and both dictionaries null; the Serialize methods assign them when
	/// reading.
	/// </summary>
	public Snapshot() {
	}

	/// <summary>Initializes a new instance of the <see cref="Snapshot" /> class.</summary>
	/// <param name="name">The name.</param>
	public Snapshot(string name) {
		this.Name = name;
		this.Tags = new Tags();
	}

	public Snapshot(Snapshot snapshot) {
		// Assigns the same dictionary and Tags references, so the copy and the source share their
		// contents.
		this.properties = snapshot.properties;
		this.snapshots = snapshot.snapshots;
		this.Name = snapshot.Name;
		this.Tags = snapshot.Tags;
		this.IsReadOnly = snapshot.IsReadOnly;
	}

	#region ISerializable Members

	public virtual void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		this.Name = serializer.SerializeAttribute<string>("Name", this.Name);
		this.IsReadOnly = serializer.SerializeAttribute<bool>("IsReadOnly", this.IsReadOnly);
	}

	public virtual void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		this.Tags = serializer.SerializeElement<Tags>("Tags", this.Tags);
		this.properties = serializer.SerializeElement<string, float>("Properties", this.properties);
		this.snapshots = serializer.SerializeElement<string, Snapshot>("Snapshots", this.snapshots);
	}

	#endregion

	public string Name { get; private set; }

	public bool IsReadOnly { get; set; }

	public IEnumerable<KeyValuePair<string, float>> KeyValuePairs {
		get {
			if (this.properties != null) {
				foreach (KeyValuePair<string, float> pair in this.properties) {
					yield return pair;
				}
			}
			yield break;
		}
	}

	public Snapshot[] Snapshots {
		get {
			if (this.snapshots != null) {
				// Returns a new array each call, or null when no child was ever created.
				return Enumerable.ToArray<Snapshot>(this.snapshots.Values);
			}
			return null;
		}
	}

	public Tags Tags { get; set; }

	/// <summary>Takes the snapshot with the specified name.</summary>
	/// <param name="name">The name.</param>
	public Snapshot TakeSnapshot(string name) {
		Snapshot snapshot = null;
		// A null or empty name creates nothing and returns null. An existing name returns the same
		// child again, so repeated calls do not duplicate it.
		if (!string.IsNullOrEmpty(name)) {
			if (this.snapshots != null) {
				if (this.snapshots.TryGetValue(name, out snapshot)) {
					return snapshot;
				}
			} else {
				this.snapshots = new Dictionary<string, Snapshot>();
			}
			snapshot = new Snapshot(name);
			this.snapshots.Add(name, snapshot);
		}
		return snapshot;
	}

	/// <summary>Tries the get a a specific snapshot.</summary>
	/// <param name="name">The name.</param>
	/// <param name="snapshot">The snapshot.</param>
	/// <returns><c>true</c> if snapshot was found; <c>false</c> otherwise.</returns>
	public bool TryGetSnapshot(string name, out Snapshot snapshot) {
		if (!string.IsNullOrEmpty(name) && this.snapshots != null) {
			return this.snapshots.TryGetValue(name, out snapshot);
		}
		snapshot = null;
		return false;
	}

	public bool TryRead(string localName, out float value) {
		if (this.properties != null && !string.IsNullOrEmpty(localName)) {
			return this.properties.TryGetValue(localName, out value);
		}
		value = 0.0f;
		return false;
	}

	public void Write(string localName, float value, WriteMode writeMode = WriteMode.Overwrite) {
		if (string.IsNullOrEmpty(localName)) {
			return;
		}
		// Read-only snapshots silently ignore writes.
		if (this.IsReadOnly) {
			return;
		}
		if (this.properties == null) {
			this.properties = new Dictionary<string, float>();
		}
		if (this.properties.ContainsKey(localName)) {
			switch (writeMode) {
				// Example: with 3 stored, writing 2 gives 5 under Accumulate and 2 under
				// Overwrite. A new name stores 2 in either mode.
				case WriteMode.Accumulate:
					float storedValue;
					if (this.TryRead(localName, out storedValue)) {
						value += storedValue;
					}
					break;
				case WriteMode.Overwrite:
				default:
					break;
			}
			this.properties[localName] = value;
		} else {
			this.properties.Add(localName, value);
		}
	}
}
