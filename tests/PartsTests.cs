/*
 * Tests individual scene scripts by building small scenes by hand: each test adds GameObjects and
 * components, sets their fields, steps the engine frame by frame and checks transforms, tags and
 * active flags. The constructor clears the scene and the static state so that each test starts
 * empty. Parallel runs are switched off for the whole assembly because both test classes share the
 * static engine, save data and input.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The map parts and camera scripts, each hosted in a scene of its own.</summary>
public class PartsTests {
    public PartsTests() {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        InputController.RestartPressed();
        // Time scale is static and a paused game can leave it at 0, which would keep frames from
        // moving anything.
        Time.timeScale = 1;
    }

    /// <summary>
    /// Advances the engine n frames; zero or a negative count does nothing.
    /// </summary>
    static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

    /// <summary>
    /// Makes an empty object with the given name under the parent.
    /// </summary>
    static GameObject Child(string name, GameObject parent) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    [Fact]
    public void RailwayCrossingClosesForTheTrainAndOpensWhenItArrives() {
        CaleFerata crossing = new GameObject("crossing").AddComponent<CaleFerata>();
        crossing.dont_cross0 = Child("stop0", crossing.gameObject).AddComponent<Collider>();
        crossing.dont_cross1 = Child("stop1", crossing.gameObject).AddComponent<Collider>();
        crossing.bariera0 = Child("barrier0", crossing.gameObject).transform;
        crossing.bariera1 = Child("barrier1", crossing.gameObject).transform;
        // Both barriers start raised at 90 degrees.
        crossing.bariera0.localEulerAngles = crossing.bariera1.localEulerAngles = new Vector3(0, 0, 90);
        crossing.train = new GameObject("train") { tag = "train" };
        crossing.train.AddComponent<Rigidbody>();
        Collider train = crossing.train.AddComponent<Collider>();

        crossing.Initiate();
        // After Initiate and 200 frames the barriers are down, the stop colliders carry the stop
        // tag and traffic is held. The test only bounds the train's height.
        Frames(200);
        Assert.InRange(crossing.bariera1.localEulerAngles.z, 0, 5);
        Assert.Equal("caleferata_stop", crossing.dont_cross0.tag);
        Assert.False(crossing.traffic_go);
        Assert.InRange(crossing.train.transform.position.y, 40, 61);

        // The train reaching the trigger raises the barriers again and lets traffic go.
        crossing.gameObject.SendMessage("OnTriggerEnter", train);
        Frames(50);
        Assert.True(crossing.bariera0.localEulerAngles.z >= 85);
        Assert.Equal("caleferata_go", crossing.dont_cross1.tag);
        Assert.True(crossing.traffic_go);

        crossing.gameObject.SendMessage("OnTriggerExit", train);
        // One frame after the train leaves the trigger it has been destroyed.
        Frames(1);
        Assert.True(crossing.train == null);
    }

    [Fact]
    public void ForestReplacesEachPlaceholderByItsPrefab() {
        // Prefabs are registered under "Vegetation/" plus the name that the tagged placeholders
        // carry.
        Resources.Register("Vegetation/grass-02", new GameObject("grass-02"));
        Resources.Register("Vegetation/oak-01", new GameObject("oak-01"));
        GameObject grass = new GameObject("grass-02") { tag = "tree" };
        GameObject oak = new GameObject("oak-01") { tag = "tree" };
        oak.transform.position = new Vector3(3, 0, 7);
        ForestMaker forest = new GameObject("forest").AddComponent<ForestMaker>();

        Frames(1);
        // Each "tree"-tagged placeholder is destroyed and replaced by a clone of its prefab under
        // the forest. The clones keep the placeholders' positions and their order, so the oak is
        // the second child.
        Assert.True(grass == null && oak == null);
        Assert.Equal(2, forest.transform.childCount);
        Assert.Equal("oak-01(Clone)", forest.transform.GetChild(1).name);
        Assert.Equal(7, forest.transform.GetChild(1).position.z, 3);
    }

    [Fact]
    public void SpeedLimitSignFollowsTheSpeedSetting() {
        // Unit 0 shows the metric sign and leaves the tag alone. Unit 1 shows the US sign and tags
        // it "us_" followed by the limit.
        foreach (int unit in new[] { 0, 1 }) {
            PlayerPrefs.SetInt("speed", unit);
            LimitSpeedCountry sign = new GameObject("sign").AddComponent<LimitSpeedCountry>();
            sign.gameObject.AddComponent<Collider>();
            sign.eu_obj = Child("eu", sign.gameObject);
            sign.us_obj = Child("us", sign.gameObject);
            sign.us_limit = 55;
            Frames(1);
            Assert.Equal(unit == 0, sign.eu_obj.activeSelf);
            Assert.Equal(unit == 1, sign.us_obj.activeSelf);
            Assert.Equal(unit == 0 ? "Untagged" : "us_55", sign.tag);
        }
    }

    [Fact]
    public void OneWaySignDisablesItsNoEntry() {
        SensUnic sign = new GameObject("one_way").AddComponent<SensUnic>();
        // Called once with no target set, which must not throw, and again after the target is
        // given, which hides it.
        sign.DisableIntersiz();
        sign.interzi_to_disable = new GameObject("no_entry");
        sign.DisableIntersiz();
        Assert.False(sign.interzi_to_disable.activeSelf);
    }

    [Fact]
    public void SteeringWheelTurnsOppositeWaysForOppositeDrags() {
        Camera cam = new GameObject("cam").AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        SpinWithMouse2 wheel = new GameObject("wheel") { layer = 8 }.AddComponent<SpinWithMouse2>();
        // The camera at z -10 looks at the wheel's 8-by-8 collider, so a press at screen point
        // (400, 320) lands on the wheel.
        wheel.gameObject.AddComponent<Collider>().size = new Vector3(8, 8, 0.1f);
        wheel.Cam = cam;
        Frames(1);

        float[] turned = new float[2];
        for (int i = 0; i < 2; i++) {
            // The rotation is reset each round so that each drag is measured alone.
            wheel.transform.rotation = Quaternion.identity;
            UICamera.Press(wheel.gameObject, 0, new Vector2(400, 320));
            UICamera.Drag(0, new Vector2(i == 0 ? 460 : 340, 320));
            UICamera.Release(0);
            turned[i] = wheel.transform.eulerAngles.z;
        }
        // A drag to the right turns the wheel to between 270 and 359 degrees, and a drag to the
        // left turns it to between 1 and 90 degrees.
        Assert.InRange(turned[0], 270, 359);
        Assert.InRange(turned[1], 1, 90);
    }

    [Fact]
    public void CustomAxesKeepTheirValues() {
        // An axis that was never set reads as 0.
        Assert.Equal(0, CustomInput.GetAxis("Unset"));
        CustomInput.SetAxis("Horizontal", 0.5f);
        Assert.Equal(0.5f, CustomInput.GetAxis("Horizontal"));
    }

    [Fact]
    public void FlyCameraPansByHalfTheDragAndStopsWithIt() {
        FlyCamera fly = new GameObject("fly").AddComponent<FlyCamera>();
        fly.transform.position = new Vector3(0, 30, 0);
        Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(10, 20) });
        // The single touch moves the camera by half its delta on x and z and leaves the height
        // alone. Two frames give the same result as one, so the camera stops when the touch ends.
        Frames(2);
        Assert.Equal("(5.0, 30.0, 10.0)", fly.transform.position.ToString());
    }
}
