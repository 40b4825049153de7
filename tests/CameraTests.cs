/*
 * Checks that CameraPosShaderExport, once a frame has run, publishes two shader globals: the
 * camera's position and the point where its mouse ray meets the plane y = 0. It leaves both as
 * they were while its Camera is disabled.
 */
using UnityEngine;
using Xunit;

public class CameraTests {
	[Fact]
	public void ShaderGlobalsHoldTheCameraPositionAfterAFrame() {
		GameObject camera = new GameObject("MainCamera");
		try {
			CameraPosShaderExport export = camera.AddComponent<CameraPosShaderExport>();
			// Adding the export also gives the object a Camera.
			Assert.NotNull(camera.GetComponent<Camera>());
			camera.transform.position = new Vector3(3f, 40f, -5f);
			camera.transform.forward = new Vector3(0f, -1f, 1f);
			EngineLoop.Frame();

			Vector4 position = Shader.GetGlobalVector("_CameraPos");
			Assert.Equal(new[] { 3f, 40f, -5f }, new[] { position.x, position.y, position.z });
			// The mouse ray from (3, 40, -5) going down and forward meets y = 0 at z = 35.
			Vector4 mouse = Shader.GetGlobalVector("_MousePosOnPlaneY0");
			Assert.Equal(new[] { 3f, 0f, 35f }, new[] { mouse.x, mouse.y, mouse.z });

			camera.GetComponent<Camera>().enabled = false;
			camera.transform.position = new Vector3(1f, 1f, 1f);
			EngineLoop.Frame();
			// Still 40 from the first frame, because the disabled camera's move to (1, 1, 1) was
			// not exported.
			Assert.Equal(40f, Shader.GetGlobalVector("_CameraPos").y);
		} finally {
			Object.Destroy(camera);
		}
	}
}
