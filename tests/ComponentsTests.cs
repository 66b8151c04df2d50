// Tests of the framework components that prefabs place (issue 11): the boot scene's options in a run
// of the host; in-process, the components the game places nowhere, each put on an object as a prefab
// would (fields set before it comes to life) and run for some frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ComponentsHostTests
{
	[Fact]
	public void F5TogglesFullScreenAndTheQualityLevelSetsTheShaderLod()
	{
		string output = HostRunner.Run("wait 1\nshow\nkey f5\nshow\nkey f5\nshow\nquit\n");

		Assert.Matches("screen: 800x480 full screen, shader LOD 300(.|\n)*screen: 1280x720 window, shader LOD 300(.|\n)*screen: 800x480 full screen", output);
	}
}

/// <summary>A scene's singleton that counts its initializations.</summary>
public class CountedSingleton : Singleton<CountedSingleton>
{
	public static int Initialized;

	protected override void Initialize() { Initialized++; }
}

/// <summary>Receives what EL_FlickScroll sends, and the UI buttons' calls.</summary>
public class ComponentsReceiver : MonoBehaviour
{
	public List<float> Scrolls = new List<float>();
	public int Calls;

	void OnScroll(float iVelocity) { Scrolls.Add(iVelocity); }
	void OnTap() { Calls++; }
}

[Collection("InProcessEngine")]
public class ComponentsTests : IDisposable
{
	readonly List<GameObject> mObjects = new List<GameObject>();

	public ComponentsTests()
	{
		// The game's input manager, as the boot makes it, unless a boot did; it stays.
		if (EL_InputManager.GetInstance() == null) UnityEngine.Object.Instantiate(Resources.Load("Singletons/EL_InputManager"));
		EngineLoop.Step();
	}

	public void Dispose()
	{
		Input.SetTouches();
		Time.timeScale = 1f;
		foreach (GameObject go in mObjects) UnityEngine.Object.Destroy(go);
		EngineLoop.Step();
	}

	// An inactive object with its components; the test sets their fields, then Live brings it to life.
	GameObject Make(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent.transform;
		else mObjects.Add(go);
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	T Live<T>(GameObject go) where T : Component
	{
		go.SetActive(true);
		return go.GetComponent<T>();
	}

	static void Frames(int count, params Touch[] touches)
	{
		Input.SetTouches(touches);
		for (int i = 0; i < count; i++) EngineLoop.Step();
		Input.SetTouches();
	}

	static Touch Finger(int id, TouchPhase phase, float x, float y)
	{
		return new Touch { fingerId = id, phase = phase, position = new Vector2(x, y) };
	}

	[Fact]
	public void FlickScrollSendsTheFlickAndPinchScalesByTheFingers()
	{
		GameObject scroll = Make("Scroll", null, typeof(EL_FlickScroll), typeof(ComponentsReceiver));
		ComponentsReceiver receiver = Live<ComponentsReceiver>(scroll);
		GameObject pinched = Make("Pinched", null, typeof(EL_PinchScale));
		Live<EL_PinchScale>(pinched);

		// One finger up the screen 12 pixels a frame, then let go: the flick goes on, slowing.
		Frames(1, Finger(0, TouchPhase.Began, 790, 10));
		for (int i = 1; i <= 4; i++) Frames(1, Finger(0, TouchPhase.Moved, 790, 10 + 12 * i));
		Frames(1, Finger(0, TouchPhase.Ended, 790, 58));
		Frames(3);
		Assert.Equal(12f, receiver.Scrolls[0]);
		float last = receiver.Scrolls[receiver.Scrolls.Count - 1];
		Assert.Equal(0.95f, last / receiver.Scrolls[receiver.Scrolls.Count - 2], 3);
		Assert.True(last < 12f && last > 9f);
		Assert.Equal(Vector3.one, pinched.transform.localScale);

		// Two fingers 100 pixels further apart: the scale grows towards 1 + 100 × 0.1, at most 10.
		Frames(1, Finger(1, TouchPhase.Began, 700, 20), Finger(2, TouchPhase.Began, 790, 20));
		Frames(1, Finger(1, TouchPhase.Moved, 650, 20), Finger(2, TouchPhase.Moved, 790 + 50, 20));
		Frames(1, Finger(1, TouchPhase.Ended, 650, 20), Finger(2, TouchPhase.Ended, 840, 20));
		Assert.InRange(pinched.transform.localScale.x, 1.01f, 2f);
		Frames(240);
		Assert.Equal(10f, pinched.transform.localScale.y, 1);
	}

	[Fact]
	public void MeshMaterialAndFaceComponentsSetUpTheirRenderers()
	{
		GameObject ring = Make("Ring", null, typeof(EL_CustomMesh));
		EL_CustomMesh custom = ring.GetComponent<EL_CustomMesh>();
		custom.CreateOnAwake = true;
		custom.Material = new Material();
		custom.Circle = new EL_CustomMesh.CircleParameter { DivideCount = 8, InnerRadius = 1, OuterRadius = 2 };
		GameObject bound = Make("Bound", null, typeof(MeshRenderer), typeof(EL_MaterialBinder));
		bound.GetComponent<EL_MaterialBinder>().MaterialPath = "Water";
		GameObject face = Make("Face", null, typeof(MeshRenderer), typeof(EL_FaceRenderer));
		face.GetComponent<EL_FaceRenderer>().SplitCountX = 4;
		face.GetComponent<EL_FaceRenderer>().SplitCountY = 2;
		Live<EL_CustomMesh>(ring);
		Renderer boundRenderer = Live<Renderer>(bound);
		Renderer faceRenderer = Live<Renderer>(face);
		faceRenderer.material.mainTextureOffset = new Vector2(0.3f, 0.7f);
		Frames(1);

		// A ring of 8 segments: 18 vertices in a strip of 16 triangles, 2 units out at most.
		Mesh mesh = ring.GetComponent<MeshFilter>().mesh;
		Assert.Equal(18, mesh.vertices.Length);
		Assert.Equal(48, mesh.triangles.Length);
		Assert.Equal(2f, mesh.vertices[1].magnitude, 3);
		Assert.Same(custom.Material, ring.GetComponent<MeshRenderer>().sharedMaterial);
		// The binder's material is Resources' Materials/Water, shared, until the binder goes.
		Assert.Same(Resources.Load("Materials/Water", typeof(Material)), boundRenderer.sharedMaterial);
		UnityEngine.Object.Destroy(bound.GetComponent<EL_MaterialBinder>());
		// The face snaps to its 4 × 2 atlas cell.
		Assert.Equal(new Vector2(0.25f, 0.5f), faceRenderer.material.mainTextureOffset);
		Frames(1);
		Assert.Null(boundRenderer.sharedMaterial);
	}

	[Fact]
	public void CameraWaterAndMarkerComponentsDoTheirPart()
	{
		GameObject camera = Make("Camera", null, typeof(EL_FogLayer), typeof(EL_CameraQuake));
		camera.transform.localPosition = new Vector3(5, 5, 0);
		camera.GetComponent<EL_FogLayer>().EnableFog = false;
		camera.GetComponent<EL_CameraQuake>().AttenuationRate = 0.5f;
		GameObject water = Make("Water", null, typeof(GerstnerDisplace), typeof(EL_GraphicsPrefab));
		EL_CameraQuake quake = Live<EL_CameraQuake>(camera);
		Live<Transform>(water);
		HashSet<string> keywords = (HashSet<string>)typeof(Shader).GetField("sKeywords", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

		// The fog is as the layer says while its camera draws, and as it was after.
		RenderSettings.fog = true;
		camera.SendMessage("OnPreRender");
		Assert.False(RenderSettings.fog);
		camera.SendMessage("OnPostRender");
		Assert.True(RenderSettings.fog);
		// A quake shakes the camera about its place, less each frame.
		Frames(1);
		quake.Quake(2f);
		Frames(1);
		Vector3 shaken = camera.transform.localPosition;
		Assert.NotEqual(new Vector3(5, 5, 0), shaken);
		Assert.InRange(shaken.x, 3f, 7f);
		Frames(30);
		Assert.Equal(5f, camera.transform.localPosition.y, 3);
		// The water object got its WaterBase; displacement is on while it is enabled.
		Assert.NotNull(water.GetComponent<WaterBase>());
		Assert.Contains("WATER_VERTEX_DISPLACEMENT_ON", keywords);
		water.GetComponent<GerstnerDisplace>().enabled = false;
		Assert.Contains("WATER_VERTEX_DISPLACEMENT_OFF", keywords);
		Assert.DoesNotContain("WATER_VERTEX_DISPLACEMENT_ON", keywords);
		// The graphics marker removes itself.
		Assert.Null(water.GetComponent<EL_GraphicsPrefab>());
	}

	[Fact]
	public void ButtonsSetTheRayAndOpenTheirLink()
	{
		// The UI library's manager (none without a boot), gone with the test.
		if (UIManager.instance == null) Live<UIManager>(Make("UIManager", null, typeof(UIManager)));
		GameObject target = Make("Target", null, typeof(ComponentsReceiver));
		ComponentsReceiver receiver = Live<ComponentsReceiver>(target);
		GameObject action = Make("Action", null, typeof(BoxCollider), typeof(UIActionBtn));
		UIActionBtn actionButton = action.GetComponent<UIActionBtn>();
		actionButton.scriptWithMethodToInvoke = receiver;
		actionButton.methodToInvoke = "OnTap";
		GameObject link = Make("Link", null, typeof(BoxCollider), typeof(UIBtnWWW));
		UIBtnWWW linkButton = link.GetComponent<UIBtnWWW>();
		linkButton.URL = "https://example.com/support";
		linkButton.delay = 0.5f;
		Live<UIActionBtn>(action);
		Live<UIBtnWWW>(link);

		// The UI library hands a tap to the button under the finger.
		POINTER_INFO tap = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
		UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Inactive;
		actionButton.OnInput(ref tap);
		Assert.Equal(UIManager.RAY_ACTIVE_STATE.Momentary, UIManager.instance.RayActive);
		Assert.Equal(1, receiver.Calls);

		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			linkButton.OnInput(ref tap);
			Frames(20);
			Assert.DoesNotContain("open URL", output.ToString());
			Frames(15);
		}
		finally { Console.SetOut(console); }
		Assert.Contains("[phone] open URL https://example.com/support", output.ToString());
	}

	[Fact]
	public void TweensRunTheActionsTheirControllerExecutes()
	{
		GameObject menu = Make("Menu", null, typeof(GARRILIX_Controller));
		GameObject locator = Make("Locator", menu, typeof(UITween_StageSelect));
		locator.transform.localPosition = new Vector3(400, 0, 0);
		GameObject blind = Make("Blind", menu, typeof(MeshRenderer), typeof(BoxCollider), typeof(GARRILIX_Tween_Blind));
		blind.GetComponent<GARRILIX_Tween_Blind>().Alpha = 0.5f;
		blind.GetComponent<GARRILIX_Tween_Blind>().Seconds = 0.25f;
		GARRILIX_Controller controller = Live<GARRILIX_Controller>(menu);
		locator.SetActive(true);
		blind.SetActive(true);
		Renderer renderer = blind.GetComponent<Renderer>();
		Assert.False(renderer.enabled);

		// The stage entry slides home in half a second.
		controller.ExecuteTween("OnSwitchAction");
		Assert.True(controller.IsExecutingTween("OnSwitchAction"));
		Frames(33);
		Assert.Equal(Vector3.zero, locator.transform.localPosition);
		Assert.False(controller.IsExecutingTween("OnSwitchAction"));

		// The blind fades in to its alpha over the menu, even with the game paused, and out again.
		Time.timeScale = 0f;
		controller.ExecuteTween("OnBlindActive", true);
		Assert.True(renderer.enabled && blind.GetComponent<Collider>().enabled);
		Frames(20);
		Assert.Equal(0.5f, renderer.material.color.a, 3);
		controller.ExecuteTween("OnBlindDeactive", true);
		Frames(20);
		Assert.Equal(0f, renderer.material.color.a, 3);
		Assert.False(renderer.enabled || blind.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void FrameAnimationKeepsItsOwnStepAndAnAnimationEventDestroys()
	{
		GameObject model = Make("Model", null, typeof(Animation), typeof(EL_FrameAnimation), typeof(EL_CommonAnimationEvents));
		model.GetComponent<Animation>().clip = new AnimationClip { name = "Idle", length = 10f, wrapMode = WrapMode.Loop };
		EL_FrameAnimation frames = Live<EL_FrameAnimation>(model);
		// The step is the one GameInitializer hands on as it wakes at boot (here with nothing to make).
		GameObject boot = Make("GameInitializer", null, typeof(GameInitializer));
		boot.GetComponent<GameInitializer>().Objects = new GameObject[0];
		boot.GetComponent<GameInitializer>().UIManager = Make("UIManager", boot, typeof(UIManager)).GetComponent<UIManager>();
		Live<GameInitializer>(boot);
		UnityEngine.Object.DestroyImmediate(boot);
		Frames(1);

		// It plays on while the game's time is stopped, until the pause broadcast reaches it.
		Time.timeScale = 0f;
		float start = frames["Idle"].time;
		Frames(30);
		Assert.Equal(start + 0.5f, frames["Idle"].time, 3);
		model.BroadcastMessage("SetPause", true, SendMessageOptions.DontRequireReceiver);
		Frames(30);
		Assert.Equal(start + 0.5f, frames["Idle"].time, 3);
		Assert.True(frames.isPlaying);

		// A clip's event "Destroy" removes the object.
		model.SendMessage("Destroy");
		Frames(1);
		Assert.True(model == null);
	}

	[Fact]
	public void UiHelpersShowWhatTheyAreGiven()
	{
		// A parameter window: the target's number, and its arrow.
		GameObject window = Make("Window", null, typeof(UI_ParameterWindow));
		UI_ParameterWindow parameter = window.GetComponent<UI_ParameterWindow>();
		parameter.Param = Make("Param", window, typeof(SpriteText)).GetComponent<SpriteText>();
		parameter.Up = Make("Up", window);
		parameter.Down = Make("Down", window);
		parameter.Equal = Make("Equal", window);
		Live<UI_ParameterWindow>(window).SetParam(3f, 5f);
		Assert.Equal("5", parameter.Param.Text);
		Assert.True(parameter.Up.activeSelf);
		Assert.False(parameter.Down.activeSelf || parameter.Equal.activeSelf);

		// TWTools: activating wakes the children when none is active; a new child takes the layer.
		GameObject group = Make("Group", null);
		GameObject child = Make("Child", group);
		TWTools.SetActive(group, true);
		Assert.True(group.activeSelf && child.activeSelf);
		TWTools.SetActive(group, false);
		Assert.False(group.activeSelf);
		group.layer = 24;
		Assert.Equal(24, TWTools.AddChild(group).layer);

		// The stage arrow puts the language's arrow image under its locator in place of the old.
		GameObject arrow = Make("Arrow", null, typeof(UI_StageArrow));
		GameObject locator = Make("ImageLocator", arrow);
		Make("Old", locator).SetActive(true);
		arrow.GetComponent<UI_StageArrow>().ImageLocator = locator.transform;
		Live<UI_StageArrow>(arrow).SetUp();
		Frames(1);
		List<Transform> images = new List<Transform>();
		foreach (Transform t in locator.transform) if (t.name != "InstantiateLocator") images.Add(t);
		Assert.Single(images);
		Assert.StartsWith("Image_001", images[0].name);
	}

	[Fact]
	public void ASoundStoppedWithoutAFadeStopsPlaying()
	{
		GameObject effect = Make("Effect", null, typeof(AudioSource), typeof(Sound));
		AudioSource audio = effect.GetComponent<AudioSource>();
		audio.clip = new AudioClip();
		audio.loop = true;
		Sound sound = Live<Sound>(effect);
		sound.Play();
		Frames(1);
		sound.Stop();
		Frames(1);
		Assert.False(audio.isPlaying);
	}

	[Fact]
	public void ASingletonMadeAgainAfterItsSceneInitializesAgain()
	{
		int before = CountedSingleton.Initialized;
		GameObject first = Make("First", null, typeof(CountedSingleton));
		Live<CountedSingleton>(first);
		UnityEngine.Object.Destroy(first);
		Frames(1);
		CountedSingleton again = Live<CountedSingleton>(Make("Again", null, typeof(CountedSingleton)));
		Assert.Equal(before + 2, CountedSingleton.Initialized);
		Assert.Same(again, CountedSingleton.GetInstance());
	}
}
