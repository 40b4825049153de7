using Amplitude.Serialization;
using UnityEngine;

/// <summary>
/// The context of an entity action toward a direction of the galaxy.
/// </summary>
public class EntityActionContext_Vector : EntityActionContext {
	public EntityActionContext_Vector(Vector3 vector) {
		this.Vector = vector;
	}

	protected EntityActionContext_Vector() {
	}

	public Vector3 Vector { get; private set; }

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeAttributes(serializer, versionProvider);
		this.Vector = new Vector3(serializer.SerializeAttribute<float>("X", this.Vector.x), serializer.SerializeAttribute<float>("Y", this.Vector.y), serializer.SerializeAttribute<float>("Z", this.Vector.z));
	}
}
