/*
 * Loads atlas layout mappings from an XML datatable and exposes them, wrapped as
 * StaticAtlasMapping objects, for lookup by name through the service registry. Load runs the base
 * load first, then deserializes the file into AtlasBuilderMapping records and wraps each one.
 * IsLoaded becomes true only when that whole step succeeded, and Unload clears it again.
 * BindServices and UnbindServices add this instance to the registry and remove it.
 */
using Amplitude.Unity.Framework;
using System.Collections;

public class AtlasManager : GalaxyViewTechniqueAncillary, IService {
	private StaticAtlasMapping[] staticAtlasses;
	private bool loaded;

	[UnityEngine.SerializeField]
	private string mappingXmlFile = "Public/Mapping/StandardAtlasBuilderMapping[All].xml";

	public bool IsLoaded {
		get {
			return this.loaded;
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer) {
		yield return base.BindServices(serviceContainer);
		Services.AddService<AtlasManager>(this);
		yield break;
	}

	public override void UnbindServices(IServiceContainer serviceContainer) {
		base.UnbindServices(serviceContainer);
		Services.RemoveService<AtlasManager>();
	}

	public override System.Collections.IEnumerator Load() {
		yield return base.Load();
		this.loaded = LoadStaticAtlasses();
		yield break;
	}

	public override void Unload() {
		this.loaded = false;
		base.Unload();
	}

	public StaticAtlasMapping GetStaticAtlas(string name) {
		// Linear search by mapping Name over the array built by LoadStaticAtlasses; it returns the
		// first match, or null when no name is equal.
		for (int i = 0, length = this.staticAtlasses.Length; i < length; i++) {
			if (this.staticAtlasses[i].Mapping.Name == name) {
				return this.staticAtlasses[i];
			}
		}
		return null;
	}

	private bool LoadStaticAtlasses() {
		AtlasBuilderMapping[] mappings = this.LoadMappings();
		// A null result means the XML step already logged its error; returning false leaves
		// IsLoaded false.
		if (mappings == null) {
			return false;
		}
		this.staticAtlasses = new StaticAtlasMapping[mappings.Length];
		for (int i = 0; i < this.staticAtlasses.Length; i++) {
			this.staticAtlasses[i] = new StaticAtlasMapping(mappings[i]);
		}
		return true;
	}

	private AtlasBuilderMapping[] LoadMappings() {
		try {
			// The XML root element must be named Datatable and hold the list of
			// AtlasBuilderMapping entries.
			var deserializer = new System.Xml.Serialization.XmlSerializer(typeof(System.Collections.Generic.List<AtlasBuilderMapping>), new System.Xml.Serialization.XmlRootAttribute("Datatable"));
			System.Collections.Generic.List<AtlasBuilderMapping> list;
			var file = Amplitude.Unity.Framework.Path.GetFullPath(this.mappingXmlFile);
			// With a null XmlResolver the reader does not fetch external resources referenced by
			// the document, such as DTDs.
			var readerSettings = new System.Xml.XmlReaderSettings { XmlResolver = null };
			using (System.IO.StreamReader sr = new System.IO.StreamReader(file, false)) {
				using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(sr, readerSettings)) {
					list = deserializer.Deserialize(reader) as System.Collections.Generic.List<AtlasBuilderMapping>;
				}
			}
			return list.ToArray();
		} catch (System.Xml.XmlException ex) {
			Amplitude.Diagnostics.LogError("An XML exception was raised while loading the Xml database : {0}", ex.Message);
		} catch (System.Exception ex) {
			Amplitude.Diagnostics.LogError("An unknown exception was raised while loading the Xml database : {0}", ex.Message);
		}
		return null;
	}
}
