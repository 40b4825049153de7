/*
 * One named region of a static atlas. The constructor precomputes its normalized rectangle, and
 * Reference stores an atlas name and element name that can be resolved again through AtlasManager.
 */
using System;
using UnityEngine;

public class StaticAtlasMappingElement : IAtlasElement {
	private StaticAtlasMapping staticAtlas;
	private AtlasBuilderElement element;
	private Vector4 coordinates;

	public StaticAtlasMappingElement(StaticAtlasMapping staticAtlas, AtlasBuilderElement element) {
		this.staticAtlas = staticAtlas;
		this.element = element;
		this.ComputeCoordinates();
	}

	public IAtlas Atlas {
		get {
			return this.staticAtlas;
		}
	}

	public StaticAtlasMapping StaticAtlas {
		get {
			return this.staticAtlas;
		}
	}

	public Vector4 Coordinates {
		get {
			return this.coordinates;
		}
	}

	public AtlasBuilderElement MappingElement {
		get {
			return this.element;
		}
	}

	public string AtlasName {
		get {
			if (this.staticAtlas == null || this.staticAtlas.Mapping == null) {
				return string.Empty;
			}
			return this.staticAtlas.Mapping.Name;
		}
	}

	public string Name {
		get {
			if (this.element == null) {
				return string.Empty;
			}
			return this.element.Name;
		}
	}

	public Reference GetReference() {
		Reference reference;
		reference.AtlasName = this.AtlasName;
		reference.ElementName = this.Name;
		return reference;
	}

	private void ComputeCoordinates() {
		if (this.staticAtlas == null) {
			this.coordinates = Vector4.zero;
			return;
		}
		AtlasBuilderMapping mapping = this.staticAtlas.Mapping;
		// Normalizes to 0..1. The y value flips a top-down pixel Top into a bottom-up coordinate,
		// and a width or height of 0 falls back to the mapping's default. Example: output
		// 1024x512, Left 256, Top 128, size 0 with default 64x64 gives (0.25, 1 - 192/512 = 0.625,
		// 0.0625, 0.125).
		float inverseWidth = 1f / mapping.OutputWidth;
		float inverseHeight = 1f / mapping.OutputHeight;
		float width = this.element.Width == 0 ? mapping.DefaultElementWidth : this.element.Width;
		float height = this.element.Height == 0 ? mapping.DefaultElementHeight : this.element.Height;
		this.coordinates = new Vector4(inverseWidth * this.element.Left, 1f - (this.element.Top + height) * inverseHeight, inverseWidth * width, inverseHeight * height);
	}

	[Serializable]
	public struct Reference {
		public string AtlasName;

		public string ElementName;

		public static Reference Invalid {
			get {
				return new Reference {
					AtlasName = null,
					ElementName = null
				};
			}
		}

		/// <summary>
		/// Both names must be non-empty; Invalid, with both names null, fails this check.
		/// </summary>
		public bool IsValid {
			get {
				return !string.IsNullOrEmpty(this.AtlasName) && !string.IsNullOrEmpty(this.ElementName);
			}
		}

		public StaticAtlasMappingElement GetElement(AtlasManager atlasManager) {
			// Looks up the atlas first and then the element; either lookup can produce null.
			StaticAtlasMapping staticAtlas = atlasManager.GetStaticAtlas(this.AtlasName);
			if (staticAtlas == null) {
				return null;
			}
			return staticAtlas.GetElement(this.ElementName);
		}
	}
}
