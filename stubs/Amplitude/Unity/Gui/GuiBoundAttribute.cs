// Stand-in for the GUI framework's GuiBoundAttribute: marks a property of a GUI component that is
// bound to the control of its name below the component.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	[AttributeUsage(AttributeTargets.Property)]
	public class GuiBoundAttribute : Attribute {
		/// <summary>
		/// Binds each marked property that is unset to the control of its name, found below the
		/// component, or made fresh there.
		/// </summary>
		public static void BindAllProperties(MonoBehaviour component) {
			for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!property.IsDefined(typeof(GuiBoundAttribute), false) || property.GetValue(component) != null) {
						continue;
					}
					Component control = component.GetComponentsInChildren<Component>().FirstOrDefault(candidate => candidate.gameObject.name == property.Name && property.PropertyType.IsInstanceOfType(candidate));
					property.SetValue(component, control ?? GuiPrefabs.CreateControl(property.PropertyType, property.Name, component.transform));
				}
			}
		}
	}
}
