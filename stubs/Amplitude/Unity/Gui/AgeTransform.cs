// Stand-in for the GUI framework's AgeTransform: the layout node of a GUI element. It keeps its
// visibility, enabling, size and place; its children are the layout nodes of its game object's
// child objects. Tables reserve children from a prefab and refresh each with one item, and lay
// them side by side. Modifiers (animations) reach their end at once, since nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeTransform : MonoBehaviour {
		public delegate void RefreshTableItem<T>(AgeTransform tableItem, T reference, int index);

		public bool Visible { get; set; } = true;

		public bool Enable { get; set; } = true;

		public float X { get; set; }

		public float Y { get; set; }

		public float Width { get; set; }

		public float Height { get; set; }

		/// <summary>The room between two children that ArrangeChildren stacks.</summary>
		public float VerticalSpacing { get; set; }

		/// <summary>Where the node begins and ends across its parent, in percent of its width.</summary>
		public float PercentLeft { get; set; }

		public float PercentRight { get; set; } = 100f;

		public bool CoversMouse { get; set; }

		public float PixelMarginLeft { get; set; }

		public float PixelMarginTop { get; set; }

		public float PixelMarginBottom { get; set; }

		public float PixelMarginRight { get; set; }

		/// <summary>Whether the node is placed in its parent's frame rather than the screen's.</summary>
		public bool LocalMatrix { get; set; }

		public float PixelOffsetBottom { get; set; }

		/// <summary>A table of children around a circle: the angle of the first, and between two.</summary>
		public float PolarStartAngle { get; set; }

		public float PolarSpacing { get; set; }

		/// <summary>The angle at which it stands on its parent's circle.</summary>
		public float PolarAngle { get; private set; }


		public float PercentTop { get; set; }

		public float TiltAngle { get; set; }

		/// <summary>Its opacity, and that which it takes when it is disabled.</summary>
		public float Alpha { get; set; } = 1f;

		public float FadeOnDisableFactor { get; set; } = 0.5f;

		public float CenterX {
			get { return this.X + 0.5f * this.Width; }
			set { this.X = value - 0.5f * this.Width; }
		}

		public float CenterY {
			get { return this.Y + 0.5f * this.Height; }
			set { this.Y = value - 0.5f * this.Height; }
		}

		public bool AttachLeft { get; set; }

		public bool AttachRight { get; set; }

		public AgePivotMode PivotMode { get; set; }

		public bool IsTable { get; set; }

		public AgeTableSortOrder FirstOrder { get; set; }

		/// <summary>Whether the layout takes only the visible children.</summary>
		public bool StrictVisibility { get; set; }

		/// <summary>Whether its place is rounded to whole pixels (nothing is drawn).</summary>
		public bool PixelPerfect { get; set; } = true;

		/// <summary>Whether its modifiers were started and not reset since: a looping animation runs on.</summary>
		public bool ModifiersRunning {
			get { return this.AgeFirstModifierSet.ModifiersRunning; }
		}

		/// <summary>Whether it and every node above it are visible.</summary>
		public bool VisibleInHierarchy {
			get { return this.InHierarchy(ageTransform => ageTransform.Visible); }
		}

		/// <summary>Whether it and every node above it (its groups) are enabled: a control takes a click only then.</summary>
		public bool EnableInHierarchy {
			get { return this.InHierarchy(ageTransform => ageTransform.Enable); }
		}

		public AgeTooltip AgeTooltip {
			get { return this.GetComponent<AgeTooltip>() ?? this.gameObject.AddComponent<AgeTooltip>(); }
		}

		public AgeModifierSet AgeFirstModifierSet {
			get { return this.GetComponent<AgeModifierSet>() ?? this.gameObject.AddComponent<AgeModifierSet>(); }
		}

		public List<AgeTransform> Children {
			get {
				List<AgeTransform> children = new List<AgeTransform>();
				for (int index = 0; index < this.transform.childCount; index++) {
					AgeTransform child = this.transform.GetChild(index).gameObject.GetComponent<AgeTransform>();
					if (child != null) {
						children.Add(child);
					}
				}
				return children;
			}
		}

		public IEnumerable<T> GetChildren<T>(bool visibleOnly) {
			return this.Children.Where(child => !visibleOnly || child.Visible).Select(child => child.GetComponent<T>()).Where(component => component != null);
		}

		/// <summary>Stacks the visible children from the top, spaced, and takes their height.</summary>
		public void ArrangeChildren() {
			float y = 0f;
			foreach (AgeTransform child in this.Children.Where(child => child.Visible)) {
				child.Y = y;
				y += child.Height + this.VerticalSpacing;
			}
			this.Height = System.Math.Max(0f, y - this.VerticalSpacing);
		}

		/// <summary>Has at least count children made from the prefab, and shows the first count.</summary>
		public void ReserveChildren(int count, Transform prefab, string name) {
			for (int index = this.Children.Count; index < count; index++) {
				GameObject child = GuiPrefabs.Instantiate(name + index);
				child.transform.parent = this.transform;
			}
			List<AgeTransform> children = this.Children;
			for (int index = 0; index < children.Count; index++) {
				children[index].Visible = index < count;
			}
		}

		/// <summary>A new child made from the prefab, and its component of the type.</summary>
		public T InstantiateChild<T>(Transform prefab, string name) {
			GameObject child = GuiPrefabs.Instantiate(name);
			child.transform.parent = this.transform;
			return child.GetComponent<T>();
		}

		public void RefreshChildrenArray<T>(T[] items, RefreshTableItem<T> refreshItem) {
			this.RefreshChildrenIList(items, refreshItem);
		}

		/// <summary>Refreshes a child with each item, and hides the children left over.</summary>
		public void RefreshChildrenIList<T>(IList<T> items, RefreshTableItem<T> refreshItem) {
			List<AgeTransform> children = this.Children;
			for (int index = 0; index < children.Count; index++) {
				children[index].Visible = index < items.Count;
				if (index < items.Count) {
					refreshItem(children[index], items[index], index);
				}
			}
		}

		/// <summary>Lays the visible children side by side, in the first order, and takes their width.</summary>
		public void ArrangeChildren(bool instant) {
			IEnumerable<AgeTransform> children = this.Children.Where(child => child.Visible);
			this.Width = 0f;
			foreach (AgeTransform child in this.FirstOrder == AgeTableSortOrder.Descending ? children.Reverse() : children) {
				child.X = this.Width;
				this.Width += child.Width;
			}
		}

		public void CenterOnParentHorizontally() {
			this.X = (this.transform.parent.gameObject.GetComponent<AgeTransform>().Width - this.Width) * 0.5f;
		}

		public void CenterOnParentVertically() {
			this.Y = (this.transform.parent.gameObject.GetComponent<AgeTransform>().Height - this.Height) * 0.5f;
		}

		public void SetPolarCoordinates(float angle) {
			this.PolarAngle = angle;
		}

		/// <summary>Its place and size on the screen: its place adds up those of the nodes above it.</summary>
		public Rect GetGlobalPosition() {
			Rect position = new Rect(0f, 0f, this.Width, this.Height);
			for (Transform node = this.transform; node != null; node = node.parent) {
				AgeTransform ageTransform = node.gameObject.GetComponent<AgeTransform>();
				if (ageTransform != null) {
					position.x += ageTransform.X;
					position.y += ageTransform.Y;
				}
			}
			return position;
		}

		/// <summary>Takes the size that holds its children, with the margins.</summary>
		public void ComputeExtents(float marginX, float marginY) {
			List<AgeTransform> children = this.Children;
			this.Width = children.Select(child => child.X + child.Width).DefaultIfEmpty(0f).Max() + marginX;
			this.Height = children.Select(child => child.Y + child.Height).DefaultIfEmpty(0f).Max() + marginY;
		}

		public void StartAllModifiers(bool forward, bool resetFirst) {
			this.AgeFirstModifierSet.StartModifiers(forward);
		}

		public void ResetAllModifiers(bool toStart, bool recursive, bool applyValues) {
			this.AgeFirstModifierSet.ResetModifiers(toStart, applyValues);
		}

		/// <summary>Readies the node: its modifiers back at their start.</summary>
		public void Init() {
			this.ResetAllModifiers(true, true, false);
		}

		private bool InHierarchy(System.Func<AgeTransform, bool> flag) {
			for (Transform node = this.transform; node != null; node = node.parent) {
				AgeTransform ageTransform = node.gameObject.GetComponent<AgeTransform>();
				if (ageTransform != null && !flag(ageTransform)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>Places it on a circle about its parent's center, the angle (in degrees) from the top, clockwise unless asked otherwise.</summary>
		public void SetPolarCoordinates(float angle, float radius, bool counterClockwise) {
			float radians = angle * Mathf.Deg2Rad * (counterClockwise ? -1f : 1f);
			this.X = radius * Mathf.Sin(radians);
			this.Y = -radius * Mathf.Cos(radians);
		}
	}
}
