// Stand-in for namespaces of the engine and the framework that the game's files import while
// using none of their types yet: one empty marker each, so that the imports resolve.
namespace UnityEngine.Assertions {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Gui {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Unity.Audio {
	internal static class NamespaceMarker {
	}
}

namespace Amplitude.Extensions {
	internal static class NamespaceMarker {
	}
}
