// Stand-in for the GUI framework's AgePrimitiveImage: an image; nothing is drawn.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgePrimitiveImage : AgePrimitive {
		public Texture Image { get; set; }

		public Texture Texture { get; set; }
	}
}
