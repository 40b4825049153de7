// Stand-in for namespaces of the engine and the framework that the game's files import while
// using none of their types: one empty marker each, so that the imports resolve.
namespace UnityEngine.Assertions {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Audio {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Simulation.Advanced {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.AI.Loader {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Math {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Multimedia {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Path {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Presentation {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Xml {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Xml.Serialization {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Xml.Serialization.Defaults {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Xml.Serialization.Xsd {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Sound {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Gui.Reports {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Graphics {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Graphics.Text {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Graphics.Camera {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Graphics.Content {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Graphics.Maps {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Graphics.Overlays {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Graphics.Paths {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Graphics.Scene {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Graphics.Settings {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Graphics.Walls {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Mathematics {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Mathematics.Intersection {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Xml.Parsers {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Gui.Tooltip {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Gui.WeGo {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Localization {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Simulation.Advanced.DepartmentOfDefenseInternal {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Events {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Client {
	internal static class NamespaceMarker {
	}
}

namespace Cyrotor.Unity.Framework {
	internal static class NamespaceMarker {
	}
}

namespace Cyrotor.Unity.Gui {
	internal static class NamespaceMarker {
	}
}

namespace Cyrotor.Unity.Game.Orders {
	internal static class NamespaceMarker {
	}
}

namespace Cyrotor.Unity.Json {
	internal static class NamespaceMarker {
	}
}

namespace Cyrotor.Unity.Session {
	internal static class NamespaceMarker {
	}
}
