// Stand-in for the GUI framework's AgePrimitiveImage: an image; nothing is drawn.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgePrimitiveImage : AgePrimitive {
		public Texture Image { get; set; }

		public Texture Texture { get; set; }

		public Color TintColor { get; set; } = Color.white;

		public bool Visible {
			get { return this.AgeTransform.Visible; }
			set { this.AgeTransform.Visible = value; }
		}
	}
}
