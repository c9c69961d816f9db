using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The scene components as a scene attaches them: finger, messages through ROOT, tweens, screen sizes.
/// </summary>
public class ComponentsTests {
	// A main camera whose world units are the 768 x 1024 screen's pixels, centred.
	static void Cam() {
		GameObject c = new GameObject("camera") { tag = "MainCamera" };
		c.transform.position = new Vector3(0, 0, -100);
		// With half a view of 512 units high, a 1024 pixel high screen maps one pixel to one unit;
		// the camera sits at z -100 looking along +z.
		c.AddComponent<Camera>().orthographicSize = 512;
	}

	/// <summary>
	/// The offset of 384, 512 moves the centre of the screen to the world origin: Finger(true, 200,
	/// 100) sets the mouse at screen 584, 612, which the camera maps back to world 200, 100. The
	/// frame lets components read the new input.
	/// </summary>
	static void Finger(bool down, float x, float y) {
		Input.SetMouse(down, new Vector3(x + 384, y + 512, 0));
		Host.Frame();
	}

	/// <summary>
	/// Two frames: the finger goes down in the first and up in the second.
	/// </summary>
	static void Tap(float x, float y) { Finger(true, x, y); Finger(false, x, y); }

	// A 100 x 100 touchable, visible object.
	static GameObject Box(string name, float x, float y, Transform parent = null) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.parent = parent;
		g.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		// Resources.Load caches by path, so every Box shares one Material until its renderer's
		// material is read.
		g.AddComponent<MeshRenderer>().sharedMaterial = (Material)Resources.Load("materials/interface");
		return g;
	}

	/// <summary>
	/// Reading material gives this renderer its own copy on the first read, so a fade on one box
	/// leaves the shared material and other boxes untouched.
	/// </summary>
	static float Alpha(GameObject g) { return g.GetComponent<Renderer>().material.color.a; }

	static GameObject Child(GameObject parent, string name, float y) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(0, y, 0);
		return g;
	}

	static string Text(Component c) { return ObjBase.findWithNameDeep(c.gameObject, "txt").GetComponent<ObjectText>().text; }

	[Fact]
	public void DragStaysInItsRectAndSpringsBack() {
		TestWorld.Reset();
		Cam();
		ObjectDrag drag = Box("drag", 0, 0).AddComponent<ObjectDrag>();
		// The rect spans x from -50 to 50 and y from -20 to 20.
		drag.dragRect = new Rect(-50, -20, 100, 40);
		int back = 0;
		drag.onBackAction = id => back++;
		// Lets the new components run a frame before the finger goes down.
		Host.Frame();
		Finger(true, 0, 0);
		Finger(true, 200, 100);
		// The finger at 200, 100 lies past the rect's corner, so the drag stops at 50, 20.
		Assert.Equal(new Vector3(50, 20, 0), drag.transform.position);
		Finger(false, 200, 100);
		Host.Run(0.5f);
		Assert.Equal(Vector3.zero, drag.transform.position);
		Assert.Equal(1, back);
	}

	[Fact]
	public void FallSimpleFinishesOutsideTheScreen() {
		TestWorld.Reset();
		ObjectFallSimple fall = new GameObject("leaf").AddComponent<ObjectFallSimple>();
		fall.killOutside = true;
		fall.lifeTime = 2.5f;
		int id = fall.gameObject.GetInstanceID(), killed = 0, kills = 0;
		fall.onKillAction = i => { killed = i; kills++; };
		Host.Run(0.5f);
		// With no camera in this test the leaf still falls; after 0.5 s it is well below the
		// origin.
		Assert.True(fall.transform.position.y < -50);
		Host.Run(2);
		Assert.Equal(id, killed);
		Assert.Equal(1, kills);
		// Unity-style equality: a destroyed component compares equal to null though the reference
		// is still held.
		Assert.True(fall == null);
	}

	[Fact]
	public void FallFingerDragSetsVelocity() {
		TestWorld.Reset();
		Cam();
		ObjectFall fall = Box("ball", 0, 0).AddComponent<ObjectFall>();
		Host.Frame();
		Finger(true, 0, 0);
		Finger(true, 10, -5);		// 10, -5 pixels in a 1/30 s frame
		Vector3 v = fall.GetComponent<Rigidbody>().velocity;
		// 10 pixels in a 1/30 s frame is 300 units a second; -5 gives -150. The last argument is
		// the number of decimal places compared.
		Assert.Equal(300, v.x, 2);
		Assert.Equal(-150, v.y, 2);
	}

	[Fact]
	public void FallTiltReplacesGravityAndPushesAlongIt() {
		TestWorld.Reset();
		Cam();
		Rigidbody body = Box("ball", 0, 0).AddComponent<ObjectFall>().GetComponent<Rigidbody>();
		Host.Frame();
		Input.SetAcceleration(new Vector3(-1, 0, 0.5f));
		Host.Frame();
		Assert.False(body.useGravity);
		// The reading's z of 0.5 moves nothing: only its x, -1, is expected to push the ball, and
		// its y of 0 leaves y still.
		Assert.True(body.velocity.x < 0);
		Assert.Equal(0f, body.velocity.y);
		Assert.Equal(0f, body.velocity.z);
		Input.SetAcceleration(Vector3.zero);
		Host.Frame();
		Assert.True(body.useGravity);		// no reading: the body's own gravity again
	}

	[Fact]
	public void FallKillOutsideDeletesPastAnyEdgeOnly() {
		TestWorld.Reset();
		Cam();
		// Under Cam the view spans x from -384 to 384 and y from -512 to 512, so 300, 400 is
		// inside and x -1000 is past the left edge.
		ObjectFall seen = Box("seen", 300, 400).AddComponent<ObjectFall>(), gone = Box("gone", -1000, 0).AddComponent<ObjectFall>();
		seen.killOutside = gone.killOutside = true;
		ObjectFall aged = Box("aged", 0, 0).AddComponent<ObjectFall>();
		aged.lifeTime = 0.5f;
		Host.Run(0.2f);
		Assert.False(seen == null);
		Assert.True(gone == null);
		Host.Run(0.5f);
		Assert.True(aged == null);		// its lifetime ran from the start
	}

	[Fact]
	public void MessageReparentsFreezesDestroysAndFades() {
		TestWorld.Reset();
		ObjBase.initROOT();
		Transform root = ObjBase.ROOT.transform;
		GameObject holder = new GameObject("holder");
		ObjectConnectTo connect = new GameObject("connect").AddComponent<ObjectConnectTo>();
		// Every receiver is placed under ROOT so the GO message sent from connect reaches it;
		// holder stays outside as the parent connect moves to.
		connect.transform.parent = root;
		connect.messageToConnect = "GO";
		connect.connectToName = "holder";
		ObjectFreeze freeze = Box("freeze", 5, 0, root).AddComponent<ObjectFreeze>();
		freeze.messageToStart = "GO";
		ObjectDestroyOnMessage kill = Box("kill", 0, 0, root).AddComponent<ObjectDestroyOnMessage>();
		kill.messageToDestroy = "GO";
		ObjectFadeITween fade = Box("fade", 0, 0, root).AddComponent<ObjectFadeITween>();
		fade.messageToStart = "GO";
		Host.Frame();

		connect.SendMessage("GO");		// to Root.MessageManager, then CatchMessage under ROOT
		Assert.Same(holder.transform, connect.transform.parent);
		// Moved after the message: the freeze returns it to the position it had when GO arrived.
		freeze.transform.position = new Vector3(90, 0, 0);
		Host.Run(0.5f);
		Assert.Equal(new Vector3(5, 0, 0), freeze.transform.position);
		Assert.True(kill == null);
		// Halfway through the fade the alpha is between 0.3 and 0.7; by 1 s it is near zero, and
		// by 2.5 s it is full again.
		Assert.InRange(Alpha(fade.gameObject), 0.3f, 0.7f);
		Host.Run(0.5f);
		Assert.True(Alpha(fade.gameObject) < 0.1f);
		Host.Run(1.5f);
		Assert.Equal(1f, Alpha(fade.gameObject));	// down and back once
	}

	[Fact]
	public void DestroyOnTapFliesOffAndDestroyOnTouchGoesAtOnce() {
		TestWorld.Reset();
		Cam();
		ObjectDestroyOnTap tap = Box("tap", -200, 0).AddComponent<ObjectDestroyOnTap>();
		tap.outFly = new Vector3(0, 100, 0);
		tap.delayKill = 0.5f;
		ObjectDestroyOn touch = Box("touch", 200, 0).AddComponent<ObjectDestroyOn>();
		touch.destroyOnTouch = true;
		Host.Frame();
		Tap(-200, 0);
		Host.Run(0.25f);
		// After 0.25 s of the 0.5 s delay the box is partway along its 100 unit flight upward.
		Assert.InRange(tap.transform.position.y, 10, 90);
		Host.Run(0.5f);
		Assert.True(tap == null);
		// One frame with the finger down is enough for the touch box to go.
		Finger(true, 200, 0);
		Assert.True(touch == null);

		// only on the platform it is marked for
		ObjectDestroyOnOS android = new GameObject("android").AddComponent<ObjectDestroyOnOS>();
		android.onAndroid = true;
		Host.Frame();
		Assert.False(android == null);
		// The android object stayed, so the starting platform is not Android; the ios object,
		// created after the platform is set to iPhone, is removed on its first frame.
		Application.platform = RuntimePlatform.IPhonePlayer;
		ObjectDestroyOnOS ios = new GameObject("ios").AddComponent<ObjectDestroyOnOS>();
		ios.oniOS = true;
		Host.Frame();
		Assert.True(ios == null);
	}

	[Fact]
	public void FollowersMirrorTheirTargetsMovement() {
		TestWorld.Reset();
		GameObject leader = new GameObject("leader");
		leader.transform.position = new Vector3(10, 10, 0);
		ObjectFollow follow = new GameObject("follow").AddComponent<ObjectFollow>();
		follow.objectName = "leader";
		follow.moveRate = new Vector3(1, 0.5f, 0);
		ObjectFollowMatrix matrix = new GameObject("matrix").AddComponent<ObjectFollowMatrix>();
		matrix.objectName = "leader";
		matrix.moveMatrix = new Matrix4x4 { m01 = 1, m10 = -1 };	// x takes y, y takes -x
		// This frame takes the leader's starting position, 10, 10, as the point its later movement
		// is measured from.
		Host.Frame();
		leader.transform.position = new Vector3(14, 12, 0);
		leader.transform.rotation = Quaternion.AngleAxis(30, Vector3.forward);
		Host.Frame();
		// The leader moved by 4, 2; the rate 1, 0.5, 0 gives 4, 1. The matrix maps 4, 2 to x = 2
		// (m01 times y) and y = -4 (m10 times x).
		Assert.Equal(new Vector3(4, 1, 0), follow.transform.position);
		Assert.Equal(leader.transform.rotation, follow.transform.rotation);
		Assert.Equal(new Vector3(2, -4, 0), matrix.transform.position);
	}

	[Fact]
	public void Connect2DStretchesToItsTarget() {
		TestWorld.Reset();
		GameObject end = new GameObject("end");
		end.transform.position = new Vector3(0, -200, 0);
		ObjectConnect2D rope = new GameObject("rope").AddComponent<ObjectConnect2D>();
		rope.objTargetName = "end";
		Host.Frame();
		// The rope stretches its x scale to the distance, 200, and turns its x axis toward the
		// target, straight down; at 0, 80 it becomes 80 and points up.
		Assert.Equal(200, rope.transform.localScale.x, 3);
		Assert.Equal(-1, (rope.transform.rotation * Vector3.right).y, 3);
		end.transform.position = new Vector3(0, 80, 0);
		Host.Frame();
		Assert.Equal(80, rope.transform.localScale.x, 3);
		Assert.Equal(1, (rope.transform.rotation * Vector3.right).y, 3);
	}

	[Fact]
	public void CloudParticlesDriftAndScatterOnTap() {
		TestWorld.Reset();
		Cam();
		// A fixed seed gives the same particle layout on each run.
		Random.InitState(1);
		ObjectCloud cloud = Box("cloud", 0, 0).AddComponent<ObjectCloud>();
		cloud.particleName = "match3-items/sun";
		cloud.particlesNumber = 3;
		cloud.size = new Vector2(100, 100);
		cloud.particleOscillationTime = 0.1f;		// 100 units a second
		cloud.onTapForce = 200;
		Host.Frame();
		List<Vector3> start = new List<Vector3>();
		foreach (Transform p in cloud.transform) start.Add(p.localPosition);
		Host.Run(1);
		// Each particle has moved after a second, but by no more than 15 units.
		for (int i = 0; i < 3; i++) Assert.InRange((cloud.transform.GetChild(i).localPosition - start[i]).magnitude, 0.01f, 15);
		Tap(0, 0);
		Host.Run(1);
		// After the tap with force 200 every particle is more than 80 units from the cloud's
		// centre.
		foreach (Transform p in cloud.transform) Assert.True(p.localPosition.magnitude > 80);
	}

	[Fact]
	public void ChainsHangTheirLinksAndTheCore() {
		TestWorld.Reset();
		GameObject lamp = new GameObject("lamp");
		GameObject core = Child(lamp, "core", 0);
		lamp.AddComponent<ObjectChains>();		// Awake builds chain1, chain2, chain1, 10 apart
		// Child 0 is core, made before the chain, so the first link is child 1; each later link
		// hangs under the one before.
		Transform l1 = lamp.transform.GetChild(1), l2 = l1.GetChild(0), l3 = l2.GetChild(0);
		// Three links 10 apart put the last at -30; core hangs one unit below it.
		Assert.Equal(-30, l3.position.y, 3);
		Assert.Equal(-31, core.transform.position.y, 3);
		Assert.Same(l2.GetComponent<Rigidbody>(), l1.GetComponent<HingeJoint>().connectedBody);
		Assert.Same(core.GetComponent<Rigidbody>(), l3.GetComponent<HingeJoint>().connectedBody);
		// The top link is held in place, so the chain hangs from the lamp.
		Assert.Equal(RigidbodyConstraints.FreezePosition, l1.GetComponent<Rigidbody>().constraints & RigidbodyConstraints.FreezePosition);
	}

	[Fact]
	public void GoToAndCellSelectorTweenThenCallBack() {
		TestWorld.Reset();
		ObjectGoTo trace = new GameObject("sun").AddComponent<ObjectGoTo>();
		object[] got = null;
		trace.GoTo(new List<Vector3> { Vector3.zero, Vector3.right * 100 }, 0, Vector3.right * 90, 0.5f, p => got = p, new object[] { "hero" });
		CellSelector sel = new GameObject("selector").AddComponent<CellSelector>();
		sel.cell = Box("cell", 0, 0, sel.transform);
		bool moved = false;
		sel.MoveTo(new Vector3(80, 0, 0), 0.9f, () => moved = true);
		Host.Run(0.35f);
		Assert.InRange(trace.transform.localScale.x, 0.01f, 0.99f);
		Assert.Null(got);
		// The selector hides its cell while it travels: alpha 0 at 0.35 s, at the target by 0.7 s,
		// and shown again with the callback run by 1.1 s, after the 0.9 s given to MoveTo.
		Assert.Equal(0f, Alpha(sel.cell));
		Host.Run(0.35f);
		Assert.Equal("hero", got[0]);
		Assert.True(trace == null);
		Assert.Equal(new Vector3(80, 0, 0), sel.transform.position);
		Host.Run(0.4f);
		Assert.Equal(1f, Alpha(sel.cell));
		Assert.True(moved);
	}

	[Fact]
	public void SfxPlaysAndFades() {
		TestWorld.Reset();
		// ObjBase.mute is static and is cleared here before the sound is expected to play.
		ObjBase.mute = false;
		SFX sfx = Box("sfx", 0, 0).AddComponent<SFX>();
		sfx.fade = true;
		sfx.onActivateAudio = (AudioClip)Resources.Load("sounds/sfx");
		sfx.SetAlpha(0);
		sfx.Activate();
		// Activate shows the object at full alpha even after SetAlpha(0); by 0.6 s it has faded to
		// 0 and the sound has stopped.
		Assert.Equal(1f, Alpha(sfx.gameObject));
		Assert.True(sfx.GetComponent<AudioSource>().isPlaying);
		Host.Run(0.6f);
		Assert.Equal(0f, Alpha(sfx.gameObject));
		Assert.False(sfx.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void CameraBorderAndFitSizeToA1080x1920Screen() {
		TestWorld.Reset();
		Screen.SetResolution(1080, 1920);
		GameObject cam = new GameObject("camera") { tag = "MainCamera" };
		// The game's Camera2D is found by name in the Game assembly and added as a component.
		cam.AddComponent(typeof(Game).Assembly.GetType("Camera2D"));
		// Keeping 768 units across: half width 384 times 1920 / 1080 gives 682.667.
		Assert.Equal(682.667, cam.GetComponent<Camera>().orthographicSize, 2);	// 768 wide
		GameObject border = new GameObject("border");
		GameObject bg = Child(border, "page-bg", 0), top = Child(border, "tracery-1", 400), bottom = Child(border, "tracery-2", -400);
		border.AddComponent<Border>();
		ObjectFitToScreen fit = new GameObject("fit").AddComponent<ObjectFitToScreen>();
		Host.Frame();
		// The background stretches by 682.667 / 512 = 1.3333 in height; the traceries move out by
		// the extra 170.667, from 400 to 570.667.
		Assert.Equal(1.3333, bg.transform.localScale.y, 3);
		Assert.Equal(570.667, top.transform.localPosition.y, 2);
		Assert.Equal(-570.667, bottom.transform.localPosition.y, 2);
		// The fit object keeps its width and stretches its height by the same 1.3333.
		Assert.Equal(1, fit.transform.localScale.x, 3);
		Assert.Equal(1.3333, fit.transform.localScale.y, 3);
	}

	[Fact]
	public void LanguageButtonSwitchesAndSaves() {
		TestWorld.Reset();
		GameObject en = LevelBoard.LevelSelect("button-en");
		LevelBoard.Tap(en);
		// One frame lets the new language reach the texts and buttons.
		Host.Frame();
		Assert.Equal(Language.English, PUBLIC.language);
		Assert.Equal("score: 0", Text(LevelBoard.LevelSelect("SCORE").transform));
		// The chosen language's button is drawn opaque, the other at 0.3 alpha.
		Assert.Equal(1f, en.GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(0.3f, LevelBoard.LevelSelect("button-ru").GetComponent<SpriteRenderer>().color.a);
		RecordAccount saved = TestWorld.Saved();
		Assert.Equal(Language.English, saved.language);
	}

	/// <summary>
	/// The counter's object is named after its type and gets the txt child that Text reads.
	/// </summary>
	static T Counter<T>() where T : Component {
		GameObject g = new GameObject(typeof(T).Name);
		Child(g, "txt", 0).AddComponent<ObjectText>();
		return g.AddComponent<T>();
	}

	[Fact]
	public void CountersShowTheAccount() {
		TestWorld.Reset();
		PUBLIC.language = Language.English;
		ControlMoney money = Counter<ControlMoney>();
		ControlScore score = Counter<ControlScore>();
		ControlStars stars = Counter<ControlStars>();
		// The counters start before the account changes, so the next frame must show the update.
		Host.Frame();
		ACCOUNT.AddAward(new RecordAward { money = new Money { ingame = 7 }, score = 120 });
		ACCOUNT.AddResults(LEVELS.GetLevel(0).id, 3);
		Host.Frame();
		Assert.Equal("7", Text(money));
		Assert.Equal("score: 120", Text(score));
		Assert.Equal("3", Text(stars));
	}

	// A level-select cell: background, number and three stars lit in the scene.
	static ObjectCell Cell(int index, float x, Sprite on, Sprite off, System.Action<string> tap) {
		GameObject g = Box("cell", x, 0);
		// Kept inactive while its fields are filled and Init runs, so the drawing on enable sees
		// the level; AddComponent on an active object would enable it at once.
		g.SetActive(false);
		ObjectCell cell = g.AddComponent<ObjectCell>();
		cell.cellObject = Child(g, "bg", 0);
		cell.cellObject.AddComponent<SpriteRenderer>();
		cell.txtObject = Child(g, "txt", 0);
		cell.txtObject.AddComponent<ObjectText>();
		cell.starsObjects = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			cell.starsObjects[i] = Child(g, "star", 30);
			cell.starsObjects[i].AddComponent<SpriteRenderer>().sprite = on;
		}
		cell.starOff = off;
		cell.Init(LEVELS.GetLevel(index), tap);
		g.SetActive(true);		// OnEnable draws it
		return cell;
	}

	[Fact]
	public void CellShowsNumberStarsLockAndCallsBack() {
		TestWorld.Reset();
		Cam();
		ACCOUNT.AddResults(LEVELS.GetLevel(0).id, 2);
		Sprite on = new Sprite(), off = new Sprite();
		string tapped = null;
		// The open cell gets no callback; the first and the locked cell share one.
		ObjectCell first = Cell(0, -200, on, off, id => tapped = id), open = Cell(1, 0, on, off, null), locked = Cell(2, 200, on, off, id => tapped = id);
		// The number shown is the level index plus one: index 0 shows 1, index 2 shows 3.
		Assert.Equal("1", Text(first));
		Assert.Equal("3", Text(locked));
		// Two stars on level 0 light the first two stars and set the third to the off sprite.
		Assert.Equal(new[] { on, on, off }, System.Array.ConvertAll(first.starsObjects, s => s.GetComponent<SpriteRenderer>().sprite));
		Assert.False(open.starsObjects[0].activeSelf);		// open, no stars yet
		ACCOUNT.AddResults(LEVELS.GetLevel(1).id, 1);
		// A cell does not follow the account by itself; Redraw reads the new result.
		open.Redraw();
		Assert.True(open.starsObjects[0].activeSelf);
		Assert.Equal(0.3f, locked.cellObject.GetComponent<SpriteRenderer>().color.a);
		Host.Frame();
		Tap(200, 0);
		// The locked cell at 200, 0 takes the tap without calling back.
		Assert.Null(tapped);
		Tap(-200, 0);
		Assert.Equal(LEVELS.GetLevel(0).id, tapped);
	}

	[Fact]
	public void ColliderReportsHitsAndRadiusRearmsOnEnable() {
		TestWorld.Reset();
		GameObject ball = new GameObject("ball");
		ball.transform.position = new Vector3(200, 0, 0);
		ObjectColliderRadius hole = new GameObject("hole").AddComponent<ObjectColliderRadius>();
		hole.targetName = "ball";
		hole.radius = 50;
		int near = 0;
		hole.onCollision = g => near++;
		Host.Frame();
		ball.transform.position = new Vector3(30, 0, 0);
		Host.Run(0.1f);
		// The ball entered the 50 unit radius and stayed over several frames, but is reported
		// once.
		Assert.Equal(1, near);
		hole.enabled = false;
		hole.enabled = true;
		Host.Frame();
		// Disabling and enabling rearms the check, so the ball still inside is reported again.
		Assert.Equal(2, near);

		ObjectCollider body = new GameObject("body").AddComponent<ObjectCollider>();
		GameObject hit = null;
		body.onCollision = g => hit = g;
		// The collision is delivered by message, as physics would; the callback receives the
		// collider's object.
		body.SendMessage("OnCollisionEnter", new Collision { collider = ball.AddComponent<BoxCollider>() });	// as physics would
		Assert.Same(ball, hit);
	}

	[Fact]
	public void NodeFindsPathsNearestAndNeighbourToward() {
		TestWorld.Reset();
		Node a = new Node(Vector3.zero, "a"), b = new Node(new Vector3(10, 0, 0), "b"), c = new Node(new Vector3(20, 0, 0), "c"), d = new Node(new Vector3(0, 10, 0), "d");
		// Each edge is added both ways in this order, so d's neighbours are a then c.
		foreach (Node[] e in new[] { new[] { a, b }, new[] { b, c }, new[] { a, d }, new[] { d, c } }) {
			e[0].addNode(e[1]);
			e[1].addNode(e[0]);
		}
		Assert.Equal(new[] { d, a, b }, Node.GetPath(d, b));	// equal lengths: the first neighbour's
		// 18, 3 is about 3.6 units from c, nearer than any other node.
		Assert.Same(c, a.GetNearestNode(new Vector3(18, 3, 0)));
		Assert.Same(d, a.GetNodeTo(new Vector3(0.2f, 1, 0), Matrix4x4.identity));
		// Direction 0.2, 1 is closest to a's link up to d; -1, -1 points away from both
		// neighbours, b to the right and d up, giving null.
		Assert.Null(a.GetNodeTo(new Vector3(-1, -1, 0), Matrix4x4.identity));
		Node h = new Node(Vector3.zero, "h"), i = new Node(Vector3.up, "i"), j = new Node(Vector3.right, "j"), k = new Node(Vector3.one, "k");
		// These links go one way only: h to i and j, j to k; i leads nowhere.
		h.addNodes(new[] { i, j });
		j.addNode(k);
		Assert.Equal(new[] { h, j, k }, Node.GetPath(h, k));	// past the dead end i
	}
}
