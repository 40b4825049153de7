// Stand-in for the GUI's prefabs, which are engine data and are not written: a GUI object made
// here is a blank placeholder whose unset control fields (public or serialized) get fresh controls,
// as its children (or its group's: SortingButtonsGroup holds BestRangeSortingButton; an array of
// controls, one; a layout node, the row of placeholders that its prefab holds, if any), and whose
// prefab fields get a blank placeholder object. Asked for a GUI
// component that it lacks, a placeholder object takes a fresh one; an instance of a placeholder
// prefab is a placeholder too. A fresh button of a field named XButton sends the owner's OnXCb (or
// else its OnXButtonCb; a field named Button, its OnClickCb), and a fresh toggle of a field named
// XToggle its OnSwitchXCb, OnToggleXCb or OnXCb (else its OnSwitchCb or OnToggleCb), as the prefab
// would have it (a field named Toggle, its OnSwitchCb, OnToggleCb or OnClickCb); a layout node
// of a field named XButton carries a button, joined in the same way or as the prefab joins it; a
// fresh drag area sends its owner's callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	internal static class GuiPrefabs {
		/// <summary>
		/// The layout nodes, by field, that the prefabs fill with a row of placeholders: a battle plan
		/// card's range indicators, one a flotilla, and an indicator's dashes, one a range.
		/// </summary>
		private static readonly Dictionary<string, int> Rows = new Dictionary<string, int> { { "FlotillaRangeIndicators", 3 }, { "Dashes", 3 } };

		/// <summary>The callbacks, by button field, that the prefabs join otherwise than the field's name says.</summary>
		private static readonly Dictionary<string, string> Callbacks = new Dictionary<string, string> { { "BestRangeSortingButton", "OnSortBestRangeCb" }, { "OptimalSortingButton", "OnSortOptimalRangeCb" }, { "BalancedSortingButton", "OnSortBalancedRangeCb" }, { "AllianceRenameButton", "OnRenameCb" } };

		public static GameObject CreatePlaceholder(string name) {
			GameObject gameObject = new GameObject(name);
			gameObject.ComponentProvider = type => GuiPrefabs.IsGuiComponent(type) ? gameObject.AddComponent(type, GuiPrefabs.FillControls) : null;
			return gameObject;
		}

		public static Component AddComponent(GameObject gameObject, Type type) {
			return gameObject.AddComponent(type, GuiPrefabs.FillControls);
		}

		public static GameObject Instantiate(string name) {
			GameObject instance = GuiPrefabs.CreatePlaceholder(name);
			instance.AddComponent<AgeTransform>();
			return instance;
		}

		/// <summary>Gives the component's unset control and prefab fields their placeholders.</summary>
		public static void FillControls(Component component) {
			for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || field.GetValue(component) != null) {
						continue;
					}
					if (GuiPrefabs.IsGuiComponent(field.FieldType)) {
						Component control = GuiPrefabs.CreateControl(field.FieldType, field.Name, GuiPrefabs.GetGroup(component, field.Name));
						string joined;
						MethodInfo callback = field.Name.EndsWith("Button") ? component.GetType().GetMethod(GuiPrefabs.Callbacks.TryGetValue(field.Name, out joined) ? joined : (field.Name == "Button" ? "OnClickCb" : "On" + field.Name.Substring(0, field.Name.Length - "Button".Length) + "Cb"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? component.GetType().GetMethod("On" + field.Name + "Cb", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
						Component button = control.GetType() == typeof(AgeTransform) && callback != null ? GuiPrefabs.AddComponent(control.gameObject, typeof(AgeControlButton)) : control;
						if (button is AgeControlButton && callback != null) {
							((AgeControlButton)button).OnActivateObject = component.gameObject;
							((AgeControlButton)button).OnActivateMethod = callback.Name;
						}
						if (control is AgeControlToggle) {
							string name = field.Name.Replace("Toggle", "");
							callback = new[] { "OnSwitch" + name + "Cb", "OnToggle" + name + "Cb", "On" + (name.Length > 0 ? name : "Click") + "Cb", "OnSwitchCb", "OnToggleCb" }.Select(method => component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)).FirstOrDefault(method => method != null);
							((AgeControlToggle)control).OnSwitchObject = callback != null ? component.gameObject : null;
							((AgeControlToggle)control).OnSwitchMethod = callback != null ? callback.Name : null;
						}
						if (control is AgeControlDragArea) {
							((AgeControlDragArea)control).Owner = component.gameObject;
						}
						field.SetValue(component, control);
					} else if (field.FieldType.IsArray && GuiPrefabs.IsGuiComponent(field.FieldType.GetElementType())) {
						Array controls = Array.CreateInstance(field.FieldType.GetElementType(), 1);
						controls.SetValue(GuiPrefabs.CreateControl(field.FieldType.GetElementType(), field.Name + "0", component.transform), 0);
						field.SetValue(component, controls);
					} else if (field.FieldType == typeof(Transform)) {
						field.SetValue(component, GuiPrefabs.CreatePlaceholder(field.Name).transform);
					} else if (field.FieldType == typeof(GameObject)) {
						field.SetValue(component, GuiPrefabs.CreatePlaceholder(field.Name));
					}
				}
			}
		}

		public static Component CreateControl(Type type, string name, Transform parent) {
			GameObject gameObject = GuiPrefabs.CreatePlaceholder(name);
			gameObject.transform.parent = parent;
			Component control = GuiPrefabs.AddComponent(gameObject, type);
			int count;
			if (GuiPrefabs.Rows.TryGetValue(name, out count)) {
				((AgeTransform)control).ReserveChildren(count, null, name);
			}
			return control;
		}

		/// <summary>Where the control of the field goes: in the group of a field named XsGroup when its own name ends in X, else in its owner.</summary>
		private static Transform GetGroup(Component component, string name) {
			FieldInfo group = component.GetType().GetFields().FirstOrDefault(field => field.Name.EndsWith("sGroup") && name.EndsWith(field.Name.Substring(0, field.Name.Length - "sGroup".Length)));
			if (group != null && group.GetValue(component) == null) {
				group.SetValue(component, GuiPrefabs.CreateControl(group.FieldType, group.Name, component.transform));
			}
			return group != null ? ((Component)group.GetValue(component)).transform : component.transform;
		}

		private static bool IsGuiComponent(Type type) {
			return typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract && (type.Namespace == typeof(GuiBehaviour).Namespace || typeof(GuiBehaviour).IsAssignableFrom(type));
		}
	}
}
