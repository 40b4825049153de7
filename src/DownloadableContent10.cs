/*
 * Defines a personal content package whose constructor fills the inherited Restrictions list with
 * fifty-six entries: one custom ship skin, one hero, one setting, one anomaly, forty-two prefab
 * mappings and ten hull interface mappings. The base constructor runs first with the package
 * number, the static name and the app id, so the body only appends. Ignite is called later with a
 * content service; it runs the base ignition and then registers the same skin name that the first
 * restriction names. Those two "Mezari" strings tie construction to ignition and must be changed
 * together.
 */
using System;
using Amplitude;

public class DownloadableContent10 : DownloadableContent
{
	/// <summary>
	/// Holds the app id that the constructor also passes to the base as a literal. The two carry
	/// the same value, so editing one without the other would leave the constant and the id given
	/// to the base out of step. Being a const, the value is copied into any code in this assembly
	/// that reads it.
	/// </summary>
	internal const uint SteamAppId = 763330U;

	/// <summary>
	/// Built once for the type when its static fields initialize, and shared by every instance; the
	/// constructor passes this object to the base as the package name. Its text differs from
	/// Description, so the internal name and the display text can change independently.
	/// </summary>
	internal static readonly StaticString ReadOnlyName = new StaticString("Update5");

	/// <summary>
	/// Returns the same fixed display text on each read, whatever the instance state or the
	/// restrictions added in the constructor.
	/// </summary>
	public override string Description
	{
		get
		{
			return "Update 5";
		}
	}

	/// <summary>
	/// Passes 10 as the package number, ReadOnlyName, the same app id as SteamAppId, the Personal
	/// type, a true flag and the SharedByServer mode to the base constructor. By C# rules the base
	/// constructor finishes before this body runs, so every line below appends to state the base
	/// has already set up, in the order listed.
	/// </summary>
	public DownloadableContent10() : base(10U, DownloadableContent10.ReadOnlyName, 763330U, DownloadableContentType.Personal, true, DownloadableContentSharing.SharedByServer)
	{
		// No DateTimeKind is given, so the value has an unspecified kind and is neither UTC nor
		// local; any comparison against a clock reading takes it exactly as written.
		this.ReleaseDate = new DateTime(2017, 12, 15, 18, 0, 0);
		// The skin entry names a single item, and its accessibility combines Activated and Shared
		// with a bitwise OR, so the enum is used as a flag set. Ignite registers a skin under this
		// exact name, so renaming it here alone would put the restriction and the registration out
		// of step.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.ShipCustomSkin, "Mezari", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// The hero, setting and anomaly entries carry Shared only, while the skin, every mapping
		// and every hull interface entry also carry Activated; these three are the only entries in
		// the list without Activated.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Hero, "HeroBurraTechseeker01", DownloadableContentAccessibility.Shared, false));
		// Like the hero entry, the setting and anomaly entries name one item each, with no paired
		// standard counterpart.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Setting, "Spiral6", DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Anomaly, "PlanetAnomaly48", DownloadableContentAccessibility.Shared, false));
		// Each mapping takes two paths: the first names a Mezari-variant prefab and the second the
		// standard Terrans prefab it pairs with, which is the first path with "Mezari" dropped, so
		// SS_TerransMezari_Medium_02 pairs with SS_Terrans_Medium_02. These first six cover ship
		// prefabs: one large, two medium and three small.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/SpaceShips/SS_TerransMezari_Large_01", "Prefabs/Game/SpaceShips/SS_Terrans_Large_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/SpaceShips/SS_TerransMezari_Medium_01", "Prefabs/Game/SpaceShips/SS_Terrans_Medium_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/SpaceShips/SS_TerransMezari_Medium_02", "Prefabs/Game/SpaceShips/SS_Terrans_Medium_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/SpaceShips/SS_TerransMezari_Small_01", "Prefabs/Game/SpaceShips/SS_Terrans_Small_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/SpaceShips/SS_TerransMezari_Small_02", "Prefabs/Game/SpaceShips/SS_Terrans_Small_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/SpaceShips/SS_TerransMezari_Small_03", "Prefabs/Game/SpaceShips/SS_Terrans_Small_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// Weapon mappings follow the same pairing rule under the Weapons folder: four weapon kinds
		// (Beam, Kinetic, Laser, Missile), each in Small, Medium and SmallSide mounts with
		// variants 01 to 03, which gives 4 × 3 × 3 = 36 entries. A new variant needs its own line
		// carrying both paths, since nothing here generates them.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Beam_Small_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Beam_Small_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Beam_Small_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Beam_Small_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Beam_Small_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Beam_Small_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Beam_Medium_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Beam_Medium_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Beam_Medium_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Beam_Medium_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Beam_Medium_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Beam_Medium_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// SmallSide is the third mount in each weapon block, always listed after Medium.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Beam_SmallSide_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Beam_SmallSide_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Beam_SmallSide_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Beam_SmallSide_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Beam_SmallSide_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Beam_SmallSide_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// Kinetic block, with the same nine-entry layout as Beam: three Small, three Medium, then
		// three SmallSide.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Kinetic_Small_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Kinetic_Small_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Kinetic_Small_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Kinetic_Small_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Kinetic_Small_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Kinetic_Small_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Kinetic_Medium_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Kinetic_Medium_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Kinetic_Medium_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Kinetic_Medium_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Kinetic_Medium_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Kinetic_Medium_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Kinetic_SmallSide_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Kinetic_SmallSide_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Kinetic_SmallSide_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Kinetic_SmallSide_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Kinetic_SmallSide_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Kinetic_SmallSide_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// Laser block, same nine-entry layout and the same path pairing.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Laser_Small_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Laser_Small_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Laser_Small_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Laser_Small_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Laser_Small_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Laser_Small_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Laser_Medium_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Laser_Medium_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Laser_Medium_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Laser_Medium_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Laser_Medium_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Laser_Medium_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Laser_SmallSide_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Laser_SmallSide_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Laser_SmallSide_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Laser_SmallSide_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Laser_SmallSide_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Laser_SmallSide_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// Missile block closes the weapon mappings; after it the list holds 42 mappings in total,
		// six ships plus 36 weapons.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Missile_Small_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Missile_Small_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Missile_Small_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Missile_Small_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Missile_Small_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Missile_Small_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Missile_Medium_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Missile_Medium_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Missile_Medium_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Missile_Medium_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Missile_Medium_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Missile_Medium_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Missile_SmallSide_01", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Missile_SmallSide_01", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Missile_SmallSide_02", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Missile_SmallSide_02", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Game/Weapons/MDL_Wpn_TerransMezari_Missile_SmallSide_03", "Prefabs/Game/Weapons/MDL_Wpn_Terrans_Missile_SmallSide_03", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// Hull interface entries pair names the same way as the prefab mappings, by dropping
		// "Mezari", so HullSmall03TerransMezari pairs with HullSmall03Terrans. There are ten: six
		// small, two medium and two large, with Large01 added before Large00, so list order does
		// not follow the numbering.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.HullGuiElement, "HullSmall01TerransMezari", "HullSmall01Terrans", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.HullGuiElement, "HullSmall02TerransMezari", "HullSmall02Terrans", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.HullGuiElement, "HullSmall03TerransMezari", "HullSmall03Terrans", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.HullGuiElement, "HullSmall04TerransMezari", "HullSmall04Terrans", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.HullGuiElement, "HullSmall05TerransMezari", "HullSmall05Terrans", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.HullGuiElement, "HullSmall06TerransMezari", "HullSmall06Terrans", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.HullGuiElement, "HullMedium01TerransMezari", "HullMedium01Terrans", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.HullGuiElement, "HullMedium02TerransMezari", "HullMedium02Terrans", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.HullGuiElement, "HullLarge01TerransMezari", "HullLarge01Terrans", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// Last entry; the list now holds 56 restrictions: 1 skin, 1 hero, 1 setting, 1 anomaly, 42
		// mappings and 10 hull interface entries.
		this.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.HullGuiElement, "HullLarge00TerransMezari", "HullLarge00Terrans", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
	}

	/// <summary>
	/// Takes a content service from the caller after construction. The constructor only adds
	/// restrictions, and this class registers the skin only here, so the registration waits until
	/// Ignite is called.
	/// </summary>
	public override void Ignite(IDownloadableContentService downloadableContentService)
	{
		// The base ignition runs before the registration below, keeping its work ahead of this
		// type's own step. A null service reaches the base call first; if that call returns, the
		// next line throws NullReferenceException.
		base.Ignite(downloadableContentService);
		// Registers the skin name against FactionTrait.AffinityMappingUnitedEmpire; the string
		// must match the ShipCustomSkin restriction added in the constructor.
		downloadableContentService.RegisterShipCustomSkin(FactionTrait.AffinityMappingUnitedEmpire, "Mezari");
	}
}
