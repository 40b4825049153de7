/*
 * Wraps one AtlasBuilderMapping as a runtime atlas. The constructor builds one
 * StaticAtlasMappingElement per mapping element. The texture is loaded on first access from a
 * Resources path derived from the mapping's Output file, and a white texture is used when that
 * load fails. Elements are found by linear search on their names.
 */
using UnityEngine;

using Amplitude;
using Amplitude.Unity.Framework;

public class StaticAtlasMapping : IAtlas {

	public static readonly string ResourceFolder = "Assets/Resources/";
	/// <summary>
	/// Both cases are listed because the extension check is case-sensitive.
	/// </summary>
	public static readonly string[] AtlasExtensions = new string[] { ".png", ".PNG" };

	private Texture texture;
	private StaticAtlasMappingElement[] elements;

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="mapping">The mapping of the atlas used</param>
	public StaticAtlasMapping(AtlasBuilderMapping mapping) {
		this.Mapping = mapping;
		this.Build();
	}

	/// <summary>
	/// Gets the mapping of the atlas
	/// </summary>
	public AtlasBuilderMapping Mapping { get; private set; }

	/// <summary>
	/// Gets the texture of the atlas
	/// </summary>
	public virtual Texture Texture {
		get {
			if (this.texture == null) {
				// Loaded only while the field is null; after a failed load the white texture is
				// cached, so no later retry occurs.
				this.LoadTexture();
			}

			return this.texture;
		}
	}

	/// <summary>
	/// Gets a value indicating whether to use distance field if possible.
	/// </summary>
	/// <returns>A bool indicatign whether to use distance field if possible.</returns>
	public virtual bool UseDistanceField {
		get {
			return this.Mapping != null ? this.Mapping.UseDistanceField : false;
		}
	}

	public virtual int DistanceFieldSizeInPixel {
		get {
			return this.Mapping != null ? this.Mapping.DistanceFieldSizeInPixel : 0;
		}
	}

	/// <summary>
	/// Turns an asset path into a Resources.Load path by removing the folder prefix and the
	/// extension. For example, "Assets/Resources/Gui/Icons.png" becomes Substring(17, 30 - 17 - 4),
	/// which is "Gui/Icons".
	/// </summary>
	public static string UnityResourcePath(string atlasTextureName) {
		string unityResourcePath = string.Empty;
		if (!CheckTextureName(atlasTextureName)) {
			// An invalid name yields an empty path, which then leads to the white fallback
			// texture.
			return unityResourcePath;
		}

		int extensionLength = 0;
		for (int i = 0; i < AtlasExtensions.Length; i++) {
			// Contains matches the extension anywhere in the name, not only at its end.
			if (atlasTextureName.Contains(AtlasExtensions[i])) {
				extensionLength = AtlasExtensions[i].Length;
				break;
			}
		}

		// With no known extension the error is logged, but the path is still built, with nothing
		// removed from the end.
		if (extensionLength == 0) {
			string extensionString = string.Empty;
			for (int i = 0; i < AtlasExtensions.Length; i++) {
				if (i > 0) {
					extensionString += ";";
				}

				extensionString += AtlasExtensions[i];
			}

			Diagnostics.LogError(string.Format("[StaticAtlasMapping] unknown extention for atlas [{0}] should be in [{1}]", atlasTextureName, extensionString));
		}

		unityResourcePath = atlasTextureName.Substring(ResourceFolder.Length, atlasTextureName.Length - ResourceFolder.Length - extensionLength);

		return unityResourcePath;
	}

	public StaticAtlasMappingElement GetElement(string elementName) {
		if (this.Mapping != null) {
			// Returns null when no element has that name or when the atlas has no mapping.
			for (int i = 0, length = this.elements.Length; i < length; i++) {
				if (this.elements[i].Name == elementName) {
					return this.elements[i];
				}
			}
		}
		return null;
	}

	public void Build() {
		AtlasBuilderMapping mapping = this.Mapping;
		if (mapping == null) {
			return;
		}
		int elementCount = mapping.Elements.Length;
		// When Mapping is null this array is never created.
		this.elements = new StaticAtlasMappingElement[elementCount];
		for (int i = 0; i < elementCount; i++) {
			this.elements[i] = new StaticAtlasMappingElement(this, mapping.Elements[i]);
		}
	}

	public void LoadTexture() {
		var texturePath = string.Empty;
		if (this.Mapping != null) {
			texturePath = UnityResourcePath(this.Mapping.Output);
			this.texture = Resources.Load<Texture>(texturePath);
		} else {
			Diagnostics.LogError("Could not load texture with no a valid mapping");
		}
		if (this.texture == null) {
			Diagnostics.LogError("Failed to load texture at {0}", texturePath);
			this.texture = Texture2D.whiteTexture;
		}
	}

	private static bool CheckTextureName(string atlasTextureName) {
		// The prefix is required because UnityResourcePath removes exactly that many characters.
		if (!atlasTextureName.StartsWith(ResourceFolder)) {
			Diagnostics.LogError(string.Format("[StaticAtlasMapping] [{0}] should be in the [{1}] folder", atlasTextureName, ResourceFolder));
			return false;
		}

		if (atlasTextureName.Contains("\\")) {
			Diagnostics.LogError(string.Format("[StaticAtlasMapping] [{0}] should not contains backslash", atlasTextureName));
			return false;
		}

		return true;
	}
}
