/*
 * Publishes camera data to global shader parameters each frame just before this camera renders.
 * Start looks up a property id only for parameter names that are not empty. Any parameter left at
 * id -1 is skipped in OnPreRender, which writes the camera-to-world matrix, position, forward
 * direction and the point where the mouse ray meets the plane y = 0. Nothing is written while the
 * camera is disabled.
 */
using Amplitude.Unity.Graphics;

using System.Collections;
using UnityEngine;

using Amplitude.Unity.Gui;

[RequireComponent(typeof(Camera))]
public class CameraPosShaderExport : MonoBehaviour {
	protected IEnumerator Start() {
		this.worldCamera = base.GetComponent<Camera>();

		if (this.Camera2WorldShaderParamName.Length > 0) {
			this.camera2WorldShaderParamId = HxGlobalShaderState.PropertyToId(this.Camera2WorldShaderParamName);
		}
		if (this.CameraPosShaderParamName.Length > 0) {
			this.cameraPosShaderParamId = HxGlobalShaderState.PropertyToId(this.CameraPosShaderParamName);
		}
		if (this.CameraDirectionShaderParamName.Length > 0) {
			this.cameraDirectionShaderParamId = HxGlobalShaderState.PropertyToId(this.CameraDirectionShaderParamName);
		}
		if (this.MousePosOnPlaneY0ShaderParamName.Length > 0) {
			this.mousePosOnPlaneY0ShaderParamId = HxGlobalShaderState.PropertyToId(this.MousePosOnPlaneY0ShaderParamName);
		}

		yield return null;
	}

	protected void OnPreRender() {
		if (this.worldCamera.enabled) {
			if (this.camera2WorldShaderParamId != -1) {
				Shader.SetGlobalMatrix(this.camera2WorldShaderParamId, this.worldCamera.cameraToWorldMatrix);
			}
			if (this.cameraPosShaderParamId != -1) {
				HxGlobalShaderState.SetGlobalVector(this.cameraPosShaderParamId, this.transform.position);
			}
			if (this.cameraDirectionShaderParamId != -1) {
				HxGlobalShaderState.SetGlobalVector(this.cameraDirectionShaderParamId, this.transform.forward);
			}
			if (this.mousePosOnPlaneY0ShaderParamId != -1) {
				Vector3 mousePos = Input.mousePosition;
				Ray worldRay = this.worldCamera.ScreenPointToRay(mousePos);
				// Moves along the ray until y reaches 0. For example, origin (0,10,0) and
				// direction (0,-0.5,0.5) give a factor of 10 / -0.5 = -20, and origin minus
				// direction times -20 gives (0,0,10).
				Vector3 mousePosOnPlaneY0 = worldRay.origin - worldRay.direction * (worldRay.origin.y / worldRay.direction.y);

				HxGlobalShaderState.SetGlobalVector(this.mousePosOnPlaneY0ShaderParamId, mousePosOnPlaneY0);
			}
		}
	}

	private Camera worldCamera;
	public string Camera2WorldShaderParamName = "_Camera2World";
	public string CameraPosShaderParamName = "_CameraPos";
	public string CameraDirectionShaderParamName = "_CameraDirection";
	public string MousePosOnPlaneY0ShaderParamName = "_MousePosOnPlaneY0";
	/// <summary>
	/// -1 means the property is not exported; Start replaces it with a real id only when the
	/// matching name is not empty.
	/// </summary>
	private int camera2WorldShaderParamId = -1;
	private int cameraPosShaderParamId = -1;
	private int cameraDirectionShaderParamId = -1;
	private int mousePosOnPlaneY0ShaderParamId = -1;
}
