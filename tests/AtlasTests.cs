/*
 * Checks how AtlasManager loads atlas mappings: it finds atlases by name with the UV rectangles of
 * their elements, loads textures on first use with a white fallback, and logs a broken mapping
 * file while the load coroutine still finishes. CreateAtlasManager puts the component on a new
 * GameObject and, when asked, overwrites its private mappingXmlFile by reflection so that Load
 * reads another file.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AtlasTests {
	private static AtlasManager CreateAtlasManager(string mappingXmlFile = null) {
		AtlasManager atlasManager = new GameObject("GalaxyView").AddComponent<AtlasManager>();
		if (mappingXmlFile != null) {
			// Must be set before Load runs, since Load is what reads the mapping file.
			typeof(AtlasManager).GetField("mappingXmlFile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(atlasManager, mappingXmlFile);
		}
		return atlasManager;
	}

	[Fact]
	public void LoadServesEachAtlasByNameWithElementUVs() {
		AtlasManager atlasManager = AtlasTests.CreateAtlasManager();
		TestSetup.Run(atlasManager.Load());

		Assert.True(atlasManager.IsLoaded);
		StaticAtlasMapping icons = atlasManager.GetStaticAtlas("Icons");
		StaticAtlasMapping portraits = atlasManager.GetStaticAtlas("Portraits");
		Assert.Equal("Icons", icons.Mapping.Name);
		Assert.True(portraits.UseDistanceField);
		Assert.Null(atlasManager.GetStaticAtlas("Missing"));
		// The summary's example: a 256 by 256 output, left 0, top 0 and the default size 64.
		Vector4 uv = icons.GetElement("Money").Coordinates;
		// The y component counts from the bottom: 1 - (0 + 64) / 256 = 0.75, while x is 0 / 256
		// and both sizes are 64 / 256 = 0.25.
		Assert.Equal(new[] { 0f, 0.75f, 0.25f, 0.25f }, new[] { uv.x, uv.y, uv.z, uv.w });
		// An element with its own size, on a texture twice as wide as high.
		Vector4 influence = icons.GetElement("Influence").Coordinates;
		Assert.Equal(new[] { 0.5f, 0.625f, 0.125f, 0.125f }, new[] { influence.x, influence.y, influence.z, influence.w });
		Vector4 sophons = portraits.GetElement("Sophons").Coordinates;
		Assert.Equal(new[] { 0.25f, 0f, 0.25f, 0.5f }, new[] { sophons.x, sophons.y, sophons.z, sophons.w });
		Assert.Equal("Icons", new StaticAtlasMappingElement.Reference { AtlasName = "Icons", ElementName = "Science" }.GetElement(atlasManager).AtlasName);
	}

	[Fact]
	public void TextureLoadsLazilyAndFallsBackToWhite() {
		AtlasManager atlasManager = AtlasTests.CreateAtlasManager();
		TestSetup.Run(atlasManager.Load());

		Texture portraits = atlasManager.GetStaticAtlas("Portraits").Texture;
		Assert.Equal(512, portraits.width);
		// The second read gives the same instance, so the texture is loaded once and kept.
		Assert.Same(portraits, atlasManager.GetStaticAtlas("Portraits").Texture);
		StaticAtlasMapping missing = new StaticAtlasMapping(new AtlasBuilderMapping { Name = "Missing", Output = "Assets/Resources/Gui/Missing.png", Elements = new AtlasBuilderElement[0] });
		Assert.Same(Texture2D.whiteTexture, missing.Texture);
		Assert.Equal("Gui/Atlases/Icons", StaticAtlasMapping.UnityResourcePath("Assets/Resources/Gui/Atlases/Icons.png"));
		// A path outside Assets/Resources gives an empty string, not the path unchanged.
		Assert.Equal(string.Empty, StaticAtlasMapping.UnityResourcePath("Other/Gui/Icons.png"));
	}

	[Fact]
	public void BrokenMappingFileIsLoggedAndLoadingStillEnds() {
		AtlasManager atlasManager = AtlasTests.CreateAtlasManager("Data/BrokenMapping.xml");
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		// Console.Error is captured so the log can be read, and it is restored in finally even if
		// Load throws.
		Console.SetError(log);
		try {
			TestSetup.Run(atlasManager.Load());
		} finally {
			Console.SetError(error);
		}

		Assert.False(atlasManager.IsLoaded);
		Assert.Contains("exception was raised while loading the Xml database", log.ToString());
	}
}
