using System;
using Amplitude.Serialization;

/// <summary>
/// The id of an entity of the game, as the game entity repository hands it out; zero is no entity.
/// Its save holds its value.
/// </summary>
public struct GameEntityGUID : IEquatable<GameEntityGUID>, ISerializable {
	public static readonly GameEntityGUID Zero = new GameEntityGUID(0UL);

	private readonly ulong value;

	public GameEntityGUID(ulong value) {
		this.value = value;
	}

	/// <summary>Whether the id is that of an entity, not zero.</summary>
	public bool IsValid {
		get { return this.value != 0UL; }
	}

	public static implicit operator ulong(GameEntityGUID guid) {
		return guid.value;
	}

	public static explicit operator GameEntityGUID(ulong value) {
		return new GameEntityGUID(value);
	}

	public int CompareTo(GameEntityGUID other) {
		return this.value.CompareTo(other.value);
	}

	public static bool operator ==(GameEntityGUID left, GameEntityGUID right) {
		return left.value == right.value;
	}

	public static bool operator !=(GameEntityGUID left, GameEntityGUID right) {
		return left.value != right.value;
	}

	public bool Equals(GameEntityGUID other) {
		return this.value == other.value;
	}

	public override bool Equals(object other) {
		return other is GameEntityGUID && this.Equals((GameEntityGUID)other);
	}

	public override int GetHashCode() {
		return this.value.GetHashCode();
	}

	public override string ToString() {
		return this.value.ToString();
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		this = new GameEntityGUID(serializer.SerializeAttribute("Value", this.value));
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
	}
}
