using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// An ability that a diplomatic relation state gives an empire toward another.
/// </summary>
public class DiplomaticAbilityDefinition : DatatableElement {
	public static class Names {
		public static readonly StaticString War = "War";
		public static readonly StaticString GuardProtect = "GuardProtect";
		public static readonly StaticString GuardBlockade = "GuardBlockade";
		public static readonly StaticString CanIntercept = "CanIntercept";
	}
}
