/*
 * Builds scene pieces by hand, each a new GameObject with one component, and drives them the way a
 * running game would. Frames and time advance through Host. Keys, mouse buttons, axes and the
 * pointer position are set through Input. UI events go straight to objects through ExecuteEvents.
 * DragAndDrop sends the begin-drag, drag, drop and end-drag events in the same order as the input
 * module, so slot, inventory and drag-handler code sees a real sequence. Each case then checks
 * positions, parents, counts or flags after enough frames for the component's own updates to run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using MagicIconCreator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

/// <summary>The camera timeline track and the kit pieces of src/ (jobs 18 and 19), set on objects as a scene would.</summary>
public class KitTests : GameTest
{
	/// <summary>
	/// The parent is set with worldPositionStays false, so the child keeps its local transform
	/// rather than being offset to preserve a world position.
	/// </summary>
	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}
	/// <summary>
	/// Both public and non-public instance fields are searched, so a private serialized field can
	/// be set. A name that matches no field makes GetField return null, and the SetValue call then
	/// throws.
	/// </summary>
	static void SetField(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	/// <summary>
	/// Vector equality here allows a distance of 1e-3, which absorbs float error from movement and
	/// lerps. The message shows both vectors on failure.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");
	/// <summary>
	/// The key is held for one 0.02 s frame and released in the next, so a press check and a
	/// release check each land on their own frame.
	/// </summary>
	static void Tap(KeyCode key) { Input.SetKey(key, true); Host.Frame(0.02f); Input.SetKey(key, false); Host.Frame(0.02f); }
	/// <summary>
	/// The click goes straight to the button's object without any raycast, and the button's onClick
	/// listeners run before this returns.
	/// </summary>
	static void Click(Button button) => ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

	/// <summary>As the input module does: the drag starts on the item where it is, moves to the point,
	/// the drop goes to what is under the pointer, and the drag ends on the item.</summary>
	static void DragAndDrop(Component item, Component target, Vector2 to)
	{
		// The drag starts from the item's current position, so any grab offset the item works out
		// is measured from there.
		var e = new PointerEventData(EventSystem.current) { position = item.transform.position };
		ExecuteEvents.Execute(item.gameObject, e, ExecuteEvents.beginDragHandler);
		e.position = to;
		ExecuteEvents.Execute(item.gameObject, e, ExecuteEvents.dragHandler);
		// ExecuteHierarchy walks up from the target to the first drop handler it finds, so a drop
		// on a child still reaches its slot. A null target means a drop on nothing.
		if (target != null) ExecuteEvents.ExecuteHierarchy(target.gameObject, e, ExecuteEvents.dropHandler);
		// End-drag comes after the drop so the item can see whether a drop handler took it, as the
		// drag-handler case relies on.
		ExecuteEvents.Execute(item.gameObject, e, ExecuteEvents.endDragHandler);
	}

	/// <summary>An inventory under the canvas with its slots 100 apart, the first ones holding an item each.</summary>
	static Slot[] Bag(Transform canvas, string name, int slots, int items, float y = 0)
	{
		// Slots lie along x at 0, 100, 200 and so on, all at height y. Only the first `items`
		// slots get a child item, so Bag(canvas, "Bag", 2, 1) leaves slot 1 empty.
		var inventory = Make<MagicIconCreator.Inventory>(name, canvas);
		var result = new Slot[slots];
		for (int i = 0; i < slots; i++)
		{
			result[i] = Make<Slot>(name + " slot " + i, inventory.transform);
			result[i].transform.position = new Vector3(100 * i, y);
			if (i < items) Make<MICItem>(name + " item " + i, result[i].transform);
		}
		return result;
	}

	[Fact]
	public void CameraTrackAddsItsTargetPastTheClipStartAndTheNextClipRemovesIt()
	{
		var cam = Make<ProCamera2D>("Main Camera");
		Transform hero = new GameObject("Hero").transform;
		var track = ScriptableObject.CreateInstance<PC2DAddOrRemoveCameraTargetTrack>();
		TimelineClip add = track.CreateDefaultClip();
		add.start = 2;
		add.duration = 1;
		// CreateDefaultClip places each new clip after the last one on the track, so the remove
		// clip starts where the add clip ends.
		TimelineClip remove = track.CreateDefaultClip(); // placed after the first, at 3 s
		foreach (var (clip, action) in new[] { (add, PC2DAddOrRemoveCameraTarget.Add), (remove, PC2DAddOrRemoveCameraTarget.Remove) })
		{
			var asset = (PC2DAddOrRemoveCameraTargetClip)clip.asset;
			asset.template.action = action;
			asset.cameraTarget.defaultValue = hero;
		}
		var graph = PlayableGraph.Create();
		TimelinePlayable.Create(graph, new[] { track }, cam.gameObject, false, false);
		graph.Play();
		// Each evaluation advances the graph by 0.5 s before the target count is taken. Four
		// evaluations reach 2.0 s, the fifth reaches 2.5 s inside the add clip, the sixth reaches
		// 3.0 s, and the seventh reaches 3.5 s, past the remove clip's start.
		int Targets(int evaluations) { for (int i = 0; i < evaluations; i++) graph.Evaluate(0.5f); return cam.CameraTargets.Count(t => t.TargetTransform == hero); }

		Assert.Equal(("Add Camera Target", "Remove Camera Target"), (add.displayName, remove.displayName));
		Assert.Equal(0, Targets(4)); // 2.0 s: not past the start yet
		Assert.Equal(1, Targets(1));
		// Evaluating again while still inside the add clip must not add the same target a second
		// time.
		Assert.Equal(1, Targets(1)); // added once only
		Assert.Equal(0, Targets(1)); // 3.5 s: past the remove clip's start
	}

	[Fact]
	public void CmdSequenceRunsRepeatingStepsAFrameWaitAndADelayAndSkipsWhatTheCallbackRefuses()
	{
		var log = new List<string>();
		int calls = 0;
		// The step runs again while it returns true. The first call leaves calls at 1 and returns
		// true, and the second returns false, which ends the step.
		CmdSequence.func repeat = () => { log.Add("a"); return ++calls < 2; };
		CmdSequence.func skipped = () => { log.Add("skipped"); return false; }, last = () => { log.Add("b"); return false; };
		var seq = new CmdSequence();
		seq.AddFunction(repeat);
		seq.AddAFrameToWait();
		seq.AddDelay(0.5f);
		seq.AddFunction(skipped);
		seq.AddFunction(last);
		int asked = 0;
		// The callback is asked once for each function step, three in all, and not for the frame
		// wait, the delay or a repeat. A false answer drops that step without calling it, which is
		// why "skipped" never reaches the log.
		Assert.True(seq.StartSequence(f => { asked++; return f != skipped; }));

		// The break comes before the increment, so updates ends as the number of updates that
		// returned true. The cap of 50 ends a sequence that never finishes.
		int updates = 0;
		for (; updates < 50; updates++)
		{
			Host.Frame(0.2f);
			if (!seq.UpdateSequence()) break;
		}
		// a twice, the wait 1, the 0.5 s delay 3 updates of 0.2 s, the refused step 1, b 1
		Assert.Equal(8, updates);
		Assert.Equal(new[] { "a", "a", "b" }, log);
		Assert.Equal(3, asked);
	}

	[Fact]
	public void CmdSequenceOfTPassesItsParameterAndSortMakesASequenceOfTheRemainingSteps()
	{
		var log = new List<string>();
		// Each step logs its id followed by the parameter the sequence passes in, and returns
		// false so it runs only once.
		CmdSequence<string>.func Step(string id) => s => { log.Add(id + s); return false; };
		CmdSequence<string>.func one = Step("1"), two = Step("2"), three = Step("3");
		var seq = new CmdSequence<string>();
		seq.AddFunction(three);
		seq.AddAFrameToWait();
		seq.AddFunction(two);
		seq.AddFunction(one);
		var order = new List<CmdSequence<string>.func> { one, two, three };
		// The comparer orders steps by their place in the list: one is 0, two is 1 and three is 2.
		var byOrder = Comparer<CmdSequence<string>.func>.Create((a, b) => order.IndexOf(a) - order.IndexOf(b));
		// Updates run back to back with no frames in between. The callback logs "?" plus the
		// parameter before each step and always agrees, so no step is refused.
		void Run(CmdSequence<string> s, string param) { s.StartSequence(param, (f, p) => { log.Add("?" + p); return true; }); while (s.UpdateSequence()) { } }

		Run(seq.Sort(byOrder), "x");
		Run(seq.Sort(byOrder, true), "y");
		// Without the second argument, the sorted sequence runs only one and two. With true, it
		// runs all three in the comparer's order. The frame wait leaves no trace in the log either
		// way.
		Assert.Equal(new[] { "?x", "1x", "?x", "2x", "?y", "1y", "?y", "2y", "?y", "3y" }, log);
	}

	[Fact]
	public void DropOnAnOccupiedSlotSwapsWithinAnInventoryAndIsRefusedFromAnother()
	{
		Make<DropAndAddBehaviour>("DropAndAdd");
		Transform canvas = Make<Canvas>("Canvas").transform;
		// The chest is a separate inventory at height 300 with one filled slot, used for the
		// cross-inventory refusal below.
		Slot[] bag = Bag(canvas, "Bag", 2, 2), chest = Bag(canvas, "Chest", 1, 1, 300);
		MICItem a = bag[0].GetItem(), b = bag[1].GetItem(), c = chest[0].GetItem();

		DragAndDrop(a, bag[1], new Vector2(90, 20));
		// The swap shows in the slots at once, before the items have finished moving.
		Assert.Equal((b, a), (bag[0].GetItem(), bag[1].GetItem()));
		Host.Frame(0.02f);
		// One 0.02 s frame after the drop, the item is still at the point it was dropped, so it
		// travels to its slot over time rather than jumping there.
		Near(new Vector3(90, 20), a.transform.position); // moving back, not there yet
		Host.Run(1f);
		Assert.Equal((bag[1].transform, bag[0].transform), (a.transform.parent, b.transform.parent));
		Near(bag[1].transform.position, a.transform.position);
		Near(bag[0].transform.position, b.transform.position);
		// Raycasts are blocked again once the item has settled, so it can be picked up again.
		Assert.True(a.GetComponent<CanvasGroup>().blocksRaycasts);

		// The item comes from the other inventory, so the drop is refused: both slots keep their
		// items, and the dragged one returns under its own slot.
		DragAndDrop(c, bag[0], new Vector2(10, 10));
		Assert.Equal((b, c), (bag[0].GetItem(), chest[0].GetItem()));
		Assert.Equal(chest[0].transform, c.transform.parent);
		Near(chest[0].transform.position, c.transform.position);
	}

	[Fact]
	public void DropOnAnEmptySlotMovesTheItemInAndAddingToAFullInventoryGrowsIt()
	{
		Make<DropAndAddBehaviour>("DropAndAdd");
		Transform canvas = Make<Canvas>("Canvas").transform;
		Slot[] bag = Bag(canvas, "Bag", 2, 1);
		MICItem a = bag[0].GetItem();
		// An empty slot takes the item without a swap, leaving the old slot empty.
		DragAndDrop(a, bag[1], new Vector2(150, 40));
		Host.Run(1f);
		Assert.Equal(((MICItem)null, a), (bag[0].GetItem(), bag[1].GetItem()));
		Near(bag[1].transform.position, a.transform.position);

		var inventory = bag[0].GetComponentInParent<MagicIconCreator.Inventory>();
		inventory.addSlotsOnGrow = 2;
		MICItem found = Make<MICItem>("Found");
		Assert.True(inventory.AddItem(found)); // the empty first slot
		// With no free slot left, the inventory grows by addSlotsOnGrow slots, 2 here, going from
		// two slots to four. The item goes into the first new slot, slot 2, and slot 3 stays
		// empty.
		Assert.True(inventory.AddItem(Make<MICItem>("Gem"))); // full: two slots more
		// GetComponentsInChildren returns slots in hierarchy order, so the new slots come after
		// the old ones.
		Slot[] slots = inventory.GetComponentsInChildren<Slot>();
		Assert.Equal(4, slots.Length);
		Assert.Equal((found, a, (MICItem)null), (slots[0].GetItem(), slots[1].GetItem(), slots[3].GetItem()));
		Assert.Equal("Gem", slots[2].GetItem().name);
	}

	[Fact]
	public void DroppingAnItemOnTheWorldAreaTakesItOutOfItsSlot()
	{
		Make<DropAndAddBehaviour>("DropAndAdd");
		Transform canvas = Make<Canvas>("Canvas").transform;
		Slot[] bag = Bag(canvas, "Bag", 1, 1);
		MICItem item = bag[0].GetItem();
		DragAndDrop(item, Make<DropToWorldArea>("World area", canvas), new Vector2(500, 500));
		// Unity carries out Destroy at the end of the frame, so a frame must pass before the
		// destroyed item compares equal to null.
		Host.Frame(0.02f);
		Assert.Null(bag[0].GetItem());
		Assert.True(item == null);
		// The static reference to the dragged item is cleared once the drop is handled.
		Assert.Null(MICItem.itemBeingDragged);
	}

	class ClaimsDrops : MonoBehaviour, IDropHandler
	{
		/// <summary>
		/// The handler reads the static GOBeingDragged, which is set only during a drag, and marks
		/// that object's drop as handled.
		/// </summary>
		public void OnDrop(PointerEventData eventData) => DragHandler.GOBeingDragged.GetComponent<DragHandler>().dropHandled = true;
	}

	[Fact]
	public void DragHandlerCarriesItsObjectUnderTheCanvasAndPutsItBackUnlessADropTargetTookIt()
	{
		Transform canvas = Make<Canvas>("Canvas").transform, panel = new GameObject("Panel").transform;
		panel.SetParent(canvas);
		var icon = Make<DragHandler>("Icon", panel);
		icon.gameObject.AddComponent<CanvasGroup>();
		// With snapping off, the icon keeps its offset from the grab point. At (10, 10) with the
		// pointer at (12, 14), the offset is (-2, -4).
		icon.snapOnStartDrag = false;
		icon.transform.position = new Vector3(10, 10);

		var e = new PointerEventData(EventSystem.current) { position = new Vector2(12, 14) };
		icon.OnBeginDrag(e);
		// Beginning the drag moves the icon under the canvas and stops it blocking raycasts, so
		// targets under the pointer can receive the drop.
		Assert.Equal((canvas, icon.gameObject, false), (icon.transform.parent, DragHandler.GOBeingDragged, icon.GetComponent<CanvasGroup>().blocksRaycasts));
		e.position = new Vector2(52, 44);
		icon.OnDrag(e);
		// With the pointer at (52, 44) and the offset of (-2, -4), the icon lands at (50, 40).
		Near(new Vector3(50, 40), icon.transform.position); // the grab point stays under the pointer
		icon.OnEndDrag(e);
		// A drag that no target claims puts the icon back under its panel, clears the static
		// reference and blocks raycasts again.
		Assert.Equal((panel, (GameObject)null, true), (icon.transform.parent, DragHandler.GOBeingDragged, icon.GetComponent<CanvasGroup>().blocksRaycasts));

		DragAndDrop(icon, Make<ClaimsDrops>("Trash", canvas), new Vector2(80, 80));
		// Here a drop target sets dropHandled, so the icon is left under the canvas instead of
		// going back to its panel.
		Assert.Equal(canvas, icon.transform.parent);
	}

	[Fact]
	public void TextureSetMakesAnAtlasLoaderPerTextureThatHandsOutItsSpritesByName()
	{
		Sprite Piece(string path)
		{
			Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
			// Each sprite's name is the last part of its path, which is the name the loaders are
			// later asked for.
			s.name = Path.GetFileName(path);
			Resources.Register(path, s);
			return s;
		}
		Resources.Register("Atlases/Hero/Body", new Texture2D(8, 8) { name = "Body" });
		Resources.Register("Atlases/Hero/Head", new Texture2D(8, 8) { name = "Head" });
		Sprite leg = Piece("Atlases/Hero/Body/Leg"), shin = Piece("Atlases/Hero/Body/Shin"), hat = Piece("Atlases/Hero/Head/Hat");

		var set = new TextureSet();
		set.LoadFrom("Atlases/Hero", CharacterView.FULL);
		Assert.Equal(CharacterView.FULL, set.bestView);
		Assert.Equal(2, set.data.Length);
		// Each of the two loaders is found by a sprite only it holds, so the test does not depend
		// on the order of data.
		AtlasLoader body = set.data.Single(d => d.getAtlas("Leg") != null), head = set.data.Single(d => d.getAtlas("Hat") != null);
		// A loader answers only for sprites under its own texture's folder and returns null for
		// any other name.
		Assert.Equal((leg, shin, (Sprite)null), (body.getAtlas("Leg"), body.getAtlas("Shin"), body.getAtlas("Hat")));
		Assert.Same(hat, head.getAtlas("Hat"));
	}

	[Fact]
	public void DirectoryPickerKeepsOnlyExistingFoldersUnderAssetsWrittenAsAssetsPaths()
	{
		string cwd = Environment.CurrentDirectory;
		Directory.CreateDirectory(Path.Combine(dataDir, "Assets", "Icons"));
		// The current directory applies to the whole process, so the finally block puts it back
		// even if an assertion fails.
		Environment.CurrentDirectory = dataDir;
		try
		{
			var picker = new DirectoryPicker("Where icons go");
			// A full path with backslashes and a trailing separator is turned into the relative,
			// slash-separated form starting at Assets.
			picker.path = Environment.CurrentDirectory + "\\Assets\\Icons\\";
			picker.RestrictPathToAssets();
			Assert.Equal("Assets/Icons", picker.path);
			// A folder that does not exist, a path outside the current directory's Assets, and an
			// empty string are each refused, and the picker keeps its previous path.
			foreach (string refused in new[] { "Assets/Missing", "/elsewhere/Assets/Icons", "" })
			{
				picker.path = refused;
				picker.RestrictPathToAssets();
				Assert.Equal("Assets/Icons", picker.path);
			}
		}
		finally { Environment.CurrentDirectory = cwd; }
	}

	[Fact]
	public void RestoreMeshPutsTheOriginalBackWithThePaintedColoursOrAsItWas()
	{
		Vector3[] quad = { new Vector3(0, 0), new Vector3(1, 0), new Vector3(0, 1), new Vector3(1, 1) };
		var original = new Mesh { vertices = quad, triangles = new[] { 0, 2, 1, 1, 2, 3 } };
		Color[] paint = { Color.red, Color.green, Color.blue, Color.yellow };
		// The painted mesh has every vertex scaled by 1.01 and carries vertex colours, so the
		// restore can be told apart from it.
		var painted = new Mesh { vertices = quad.Select(v => v * 1.01f).ToArray(), colors = paint, triangles = original.triangles };
		var filter = Make<MeshFilter>("Terrain");
		var restore = filter.gameObject.AddComponent<Ferr.RestoreMesh>();
		restore.OriginalMesh = original;

		filter.sharedMesh = painted;
		restore.Restore();
		// The default restore builds a new mesh with the original's vertices and the painted
		// colours.
		Assert.NotSame(original, filter.sharedMesh);
		Assert.Equal(quad, filter.sharedMesh.vertices);
		Assert.Equal(paint, filter.sharedMesh.colors);
		// Unity's Mesh.colors returns an empty array for a mesh without colours, so this shows the
		// original mesh was left unpainted.
		Assert.Empty(original.colors);

		filter.sharedMesh = painted;
		restore.Restore(false);
		// With false, the filter gets the original mesh object itself, without the painted
		// colours.
		Assert.Same(original, filter.sharedMesh);
	}

	[Fact]
	public void EscapeHidesHideAndFocusedWindowsAndTheNextPressReopensToggleWindows()
	{
		Make<UIWindowManager>("Window manager");
		UIWindow Window(string name, UIWindow.EscapeKeyAction action) { var w = Make<UIWindow>(name); w.escapeKeyAction = action; return w; }
		UIWindow[] windows =
		{
			Window("Hide", UIWindow.EscapeKeyAction.Hide), Window("Toggle", UIWindow.EscapeKeyAction.Toggle),
			Window("Focused", UIWindow.EscapeKeyAction.HideIfFocused), Window("Unfocused", UIWindow.EscapeKeyAction.HideIfFocused),
			Window("None", UIWindow.EscapeKeyAction.None),
		};
		// Only the third window has focus, so of the two HideIfFocused windows, only it responds
		// to Escape.
		windows[2].Focus();
		Tap(KeyCode.Escape);
		// On the first Escape, Hide, Toggle and the focused window close, while the unfocused
		// window and None stay open.
		Assert.Equal(new[] { false, false, false, true, true }, windows.Select(w => w.IsOpen));
		Tap(KeyCode.Escape);
		// On the second Escape, only Toggle changes: it opens again. Hide stays closed.
		Assert.Equal(new[] { false, true, false, true, true }, windows.Select(w => w.IsOpen));
	}

	[Fact]
	public void StatsAddButtonsCountTheValueTextUpAndDown()
	{
		var value = Make<Text>("Value");
		value.text = "7";
		var stats = Make<UIStatsAdd>("Stats");
		// The value text sits in a non-public field, so it is set through reflection.
		SetField(stats, "m_ValueText", value);
		var plus = Make<Button>("Plus");
		plus.onClick.AddListener(stats.OnButtonPress);
		var minus = Make<Button>("Minus");
		minus.onClick.AddListener(stats.OnSubtractButtonPress);
		Click(plus);
		Click(plus);
		Click(minus);
		// Starting from 7, two presses of plus and one of minus give 8.
		Assert.Equal("8", value.text);
	}

	[Fact]
	public void ItemDatabaseSavesItsItemsAndAnotherLoadsThemOnlyOnceSaved()
	{
		var db = ScriptableObject.CreateInstance<UIItemDatabase>();
		db.items = new[] { new UIItemInfo { ID = 4, Name = "Bow" }, new UIItemInfo { ID = 9, Name = "Shield", Locked = false, Icon = "Icons/Shield" } };
		var other = ScriptableObject.CreateInstance<UIItemDatabase>();
		other.LoadData();
		// Assert.Empty throws on null, so loading before anything was saved must leave an empty
		// array rather than null.
		Assert.Empty(other.items);

		db.SaveData();
		other.LoadData();
		Assert.Equal(2, other.items.Length);
		UIItemInfo shield = other.GetByID(9);
		// Locked set to false and the icon path both survive the save and load, along with the
		// name.
		Assert.Equal(("Shield", false, "Icons/Shield"), (shield.Name, shield.Locked, shield.Icon));
		Assert.Equal("Bow", other.GetByID(4).Name);
	}

	[Fact]
	public void ColorizerTintsEachRenderersOwnMaterialKeepingItsAlphaAndTintsTheLight()
	{
		var fx = Make<Colorizer>("Fire");
		var shared = new Material(Shader.Find("Particles/Additive"));
		var sparks = Make<MeshRenderer>("Sparks", fx.transform);
		sparks.sharedMaterial = shared;
		var glow = Make<Light>("Glow", fx.transform);
		fx.TintColor = Color.red;
		Host.Frame(0.02f);
		// The renderer's material ends up red with the original alpha of 0.5 kept.
		Assert.Equal(new Color(1, 0, 0, 0.5f), sparks.material.GetColor("_TintColor"));
		// The shared material still holds its own tint, so the colour went to a copy used only by
		// this renderer.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), shared.GetColor("_TintColor"));
		// The light gets the same red with alpha 0.5.
		Assert.Equal(new Color(1, 0, 0, 0.5f), glow.color);
	}

	class EnableCounter : MonoBehaviour
	{
		public int enables, disables;
		void OnEnable() => enables++;
		void OnDisable() => disables++;
	}

	[Fact]
	public void ReactivatorTurnsItsObjectOffAndOnAgainEveryDelay()
	{
		var fx = Make<CFX_DemoReactivator>("Explosion");
		fx.TimeDelayToReactivate = 1;
		var counter = fx.gameObject.AddComponent<EnableCounter>();
		Host.Run(2.5f);
		// Adding the counter enables it once. Around 1 s and 2 s, the object goes off and on
		// again. By 2.5 s that gives 2 disables, 3 enables, and the object ends active.
		Assert.Equal((2, 3, true), (counter.disables, counter.enables, fx.gameObject.activeSelf));
	}

	[Fact]
	public void MouseOrbitCirclesTheTargetWhileDraggedOutsideTheUiCornerAndZoomsWithTheWheel()
	{
		var orbit = Make<CFX_MouseOrbit>("Camera");
		orbit.target = new GameObject("Target");
		orbit.target.transform.position = new Vector3(1, 2, 0);
		Host.Frame(0.02f);
		// After one frame, the camera sits 10 units back on z from the target at (1, 2, 0).
		Near(new Vector3(1, 2, -10), orbit.transform.position);

		Input.SetMouseButton(0, true);
		Input.SetAxis("Mouse X", 1);
		Input.mousePosition = new Vector3(100, 700); // the UI corner, top left
		Host.Frame(0.02f);
		// While the pointer is in the top-left UI corner, dragging does not turn the camera.
		Near(new Vector3(1, 2, -10), orbit.transform.position);
		Input.mousePosition = new Vector3(800, 300);
		Host.Frame(0.02f);
		// Outside that corner, one frame with Mouse X at 1 turns the camera 5 degrees about y. Its
		// position is the (0, 0, -10) offset rotated by that angle around the target.
		Assert.Equal(5f, orbit.transform.eulerAngles.y, 3);
		Near(Quaternion.Euler(0, 5, 0) * new Vector3(0, 0, -10) + new Vector3(1, 2, 0), orbit.transform.position);
		// The cursor is hidden and locked while the camera is being turned.
		Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));

		Input.SetMouseButton(0, false);
		Input.SetAxis("Mouse X", 0);
		Input.SetAxis("Mouse ScrollWheel", 1);
		Host.Frame(0.02f);
		// One frame of scroll at 1 brings the distance from 10 down to 8, and the cursor is shown
		// and unlocked once the button is up.
		Assert.Equal(8f, Vector3.Distance(orbit.target.transform.position, orbit.transform.position), 3);
		Assert.Equal((true, CursorLockMode.None), (Cursor.visible, Cursor.lockState));
	}

	[Fact]
	public void ReflectionSetsTheSurfaceLevelOfItsSharedMaterialWhenTheCameraRenders()
	{
		// The MainCamera tag is what Camera.main looks for.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		var water = new Material(Shader.Find("PIDI/2D Reflection"));
		water.SetFloat("_SurfaceLevel", 0);
		var rock = new Material(Shader.Find("Sprites/Default"));
		SpriteRenderer Sprite(string name, Material m) { var r = Make<SpriteRenderer>(name); r.sharedMaterial = m; return r; }
		Sprite("Lake", water).gameObject.AddComponent<PIDI_2DSimpleReflection>().SurfaceLevel = 1.5f;
		// Pond shares the water material but has no reflection component, so only the lake's value
		// of 1.5 can end up in it.
		Sprite("Pond", water);
		Sprite("Rock", rock).gameObject.AddComponent<PIDI_2DSimpleReflection>().SurfaceLevel = -2;
		Host.Frame(0.02f);
		Assert.Equal(1.5f, water.GetFloat("_SurfaceLevel"));
		// The rock's shader has no _SurfaceLevel, and after the frame the material still reports
		// none.
		Assert.False(rock.HasProperty("_SurfaceLevel"));
	}

	[Fact]
	public void KeepOutOfMapLiftsAStuckObjectIntoOpenSpaceOnlyInItsFirstFifthOfASecond()
	{
		var world = Make<World>("World");
		world.enabled = false; // only its grid and level are needed here
		var level = Make<GameLevel>("Level");
		level.enabled = false;
		level.boundsMin = new GameObject("Bounds min").transform;
		level.texelWidth = level.texelHeight = 1;
		world.level = level;
		world.grid = new byte[10, 10];
		// Cells with y from 0 to 2 stay 0, which is solid. With texels of 1 and the bounds minimum
		// at the origin, (5.5, 1.5) falls in solid cell (5, 1).
		for (int x = 0; x < 10; x++) for (int y = 3; y < 10; y++) world.grid[x, y] = 1; // ground below y = 3

		var player = Make<KeepOutOfMap>("Player");
		player.transform.position = new Vector3(5.5f, 1.5f);
		Host.Frame(0.02f);
		Vector2i cell = world.ToTextureSpace(player.transform.position);
		Assert.True(world.IsEmptySpace(cell.x, cell.y), "moved out of the ground");
		// The object is moved out of the ground without a change of column.
		Assert.Equal(5, cell.x);

		Host.Run(0.2f);
		player.transform.position = new Vector3(5.5f, 1.5f);
		Host.Frame(0.02f);
		// Once 0.2 s have passed, the same stuck position is left alone.
		Assert.Equal(new Vector3(5.5f, 1.5f), player.transform.position);
	}

	[Fact]
	public void FollowObjectsSitsAtTheAverageOfItsTargetsKeepingItsDepth()
	{
		var follow = Make<FollowObjects>("Camera");
		follow.transform.position = new Vector3(9, 9, -10);
		Transform a = new GameObject("A").transform, b = new GameObject("B").transform;
		b.position = new Vector3(4, 2, 5);
		follow.targets = new[] { a, b };
		Host.Frame(0.02f);
		// The average of (0, 0, 0) and (4, 2, 5) is (2, 1, 2.5). Only x and y are taken, and z
		// keeps the camera's -10.
		Near(new Vector3(2, 1, -10), follow.transform.position);
	}

	[Fact]
	public void ButtonClickSoundPlaysItsClipFromTheSetFractionOnAClick()
	{
		var button = Make<Button>("Play");
		var source = button.gameObject.AddComponent<AudioSource>();
		// 88200 samples at 44100 Hz make a 2 s clip, so a play position of 0.5 starts at sample
		// 44100.
		source.clip = AudioClip.Create("Click", 88200, 1, 44100, false);
		var sound = button.gameObject.AddComponent<ButtonClickSound>();
		sound.audioSource = source;
		sound.playPosition = 0.5f;
		// A frame runs before the click.
		Host.Frame(0.02f);
		Click(button);
		Assert.Equal((true, 44100), (source.isPlaying, source.timeSamples));
	}

	[Fact]
	public void KeepOnLoadSurvivesLoadingAnotherScene()
	{
		// Scene 90 builds nothing, so the only objects left after loading it are the ones kept
		// from before.
		SceneManager.RegisterScene(90, "Empty", () => { });
		var music = Make<KeepOnLoad>("Music");
		var level = new GameObject("Level");
		SceneManager.LoadNow(90);
		Assert.True(music != null, "kept");
		// Unity's overloaded equality makes a destroyed object compare equal to null, which is how
		// these two checks tell kept from destroyed.
		Assert.True(level == null, "destroyed");
	}
}
