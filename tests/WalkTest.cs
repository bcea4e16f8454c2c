using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WalkTest
{
    [Fact]
    public void HoldingHorizontalMovesThePlayerRightAndTurnsItsMesh()
    {
        Host.Levels["Walk"] = () =>
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            new GameObject("vignett").transform.parent = camera.transform;
            GameObject.Find("vignett").AddComponent<Renderer>();
            var lamp = new GameObject("Lamp") { tag = "GameLight" };
            lamp.AddComponent<LightEmitter>();
            lamp.AddComponent<PointLightEmitter>();
            new GameObject("Corpse") { tag = "Corpse" }.transform.localPosition = new Vector3(0, -2, 0);
            new GameObject("GUI") { tag = "GUIManager" }.AddComponent<GUIManager>();
            var player = new GameObject("Player") { tag = "Player" };
            player.AddComponent<PlayerBehaviour>();
            new GameObject("main_moth").transform.parent = player.transform;
            GameObject.Find("main_moth").AddComponent<PlayerMeshOrientation>();
        };
        Host.Start("Walk");
        Input.Axes["Horizontal"] = 1;
        for (int i = 0; i < 30; i++) Host.Frame();

        Assert.True(GameObject.Find("Player").transform.position.x > 0.1f);
        Assert.InRange(GameObject.Find("main_moth").transform.eulerAngles.y, 300, 359.9f);
    }
}
