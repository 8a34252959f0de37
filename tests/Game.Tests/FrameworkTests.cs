// Tests of the framework (J23-J32) on a running Core, booted as the program boots: through the
// example's Host (boot scene carrying CoreBehaviour, startup prefabs from CoreSettings).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Example;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Wellano;
using Wellano.Drive;
using Wellano.Furin;
using Wellano.Gnosis;
using Wellano.Xeno.Ads;
using Wellano.Xeno.Firebase;
using Wellano.Xeno.Flashlight;
using Wellano.Xeno.Screenshot;
using Xunit;

namespace Game.Tests
{
	////////////////////////////////
	// A unit of the test's own, built on the framework's unit classes as the game builds its units.

	public class ProbeUnit : UnitBehaviour<ProbeUnit, ProbeDomain>
	{
		/// <summary>
		/// Every lifecycle hook is empty, so the tests see only what the framework's unit base
		/// classes do.
		/// </summary>
		protected override void AwakeUnit() { }
		protected override IEnumerator WarmUpUnit() { yield break; }
		protected override void StartUnit() { }
		protected override void OnDestroyUnit() { }
	}

	public class ProbeDomain : UnitDomain<ProbeUnit>
	{
		/// <summary>
		/// The states and late commands append here, so a test can assert the exact order of Enter,
		/// Exit and late calls.
		/// </summary>
		public readonly List<string> log = new List<string>();
	}

	public class ProbeStateA : UnitState<ProbeDomain>
	{
		public override void Enter() { domain.log.Add("A.Enter"); }
		public override void Exit() { domain.log.Add("A.Exit"); }
	}

	public class ProbeStateB : UnitState<ProbeDomain>
	{
		public override void Enter() { domain.log.Add("B.Enter"); }
		public override void Exit() { domain.log.Add("B.Exit"); }
	}

	public class ProbeUseCase : UnitUseCase<ProbeDomain>
	{
		/// <summary>
		/// Set by Exit, so the test can check that removing the use case calls Exit on it.
		/// </summary>
		public bool exited;
		public override void Exit() { exited = true; }
	}

	public class FrameworkTests : IDisposable
	{
		/// <summary>
		/// A new file name for each test instance, so tests never share stored preferences; Dispose
		/// deletes it.
		/// </summary>
		private readonly string prefsPath = Path.Combine(Path.GetTempPath(), "framework-tests-" + Guid.NewGuid().ToString("N") + ".json");

		public FrameworkTests()
		{
			// Reset runs here and again in Dispose, so each test starts on a fresh loop and leaves
			// none behind for the next.
			PlayerLoop.Reset();
		}

		public void Dispose()
		{
			PlayerLoop.Reset();
			File.Delete(prefsPath);
		}

		private Orchestra Boot(int width = 1080, int height = 1920)
		{
			// Boots at the given screen size, with the preferences file kept in the temp folder of
			// this test.
			new Host().Boot(width, height, false, prefsPath);
			return Core.Get<Orchestra>();
		}

		private static void Step(int frames = 1)
		{
			for (var i = 0; i < frames; i++) PlayerLoop.Step();
		}

		private static void StepUntil(Func<bool> done, int limit = 600)
		{
			// Steps at most limit frames and stops early once done holds; with 600, at most 600
			// frames run.
			for (var i = 0; i < limit && !done(); i++)
			{
				PlayerLoop.Step();
				// The 1 ms sleep while waiting lets other threads, such as the local HTTP server,
				// make progress between frames.
				Thread.Sleep(done() ? 0 : 1);
			}
			// Fails the test when the limit ran out, instead of letting it go on with the
			// condition still false.
			Assert.True(done());
		}

		private static T Root<T>(string scenePath) where T : Component
		{
			// Throws IndexOutOfRangeException when the scene is not loaded, since its list of
			// roots is then empty.
			return SceneManager.GetSceneByPath(scenePath).GetRootGameObjects()[0].GetComponent<T>();
		}

		private static bool Enabled(TouchBlocker touchBlocker)
		{
			// The image is a private field, read by reflection; if the field is renamed, GetField
			// gives null and the cast throws.
			var field = typeof(TouchBlocker).GetField("cachedTouchBlockerImage", BindingFlags.Instance | BindingFlags.NonPublic);
			return ((Image)field.GetValue(touchBlocker)).enabled;
		}

		private static T AddUnit<T>() where T : MonoBehaviour
		{
			var unit = new GameObject(typeof(T).Name).AddComponent<T>();
			// Waits for the unit to report ready, then steps one more frame before giving it back.
			StepUntil(() => ((IBehaviour)unit).IsReady());
			Step();
			return unit;
		}

		////////////////////////////////
		// J23 Core

		[Fact]
		public void Core_DomainsByTypeAndInterface_AddOnsDuplicateOrMissingThrow()
		{
			var orchestra = Boot();
			// The same instance must come back whether a domain is asked for by its class or by
			// its interface.
			Assert.Same(orchestra, Core.Get<IOrchestra>());
			Assert.Same(Core.Get<Wellano.Drive.Drive>(), Core.Get<IDrive>());
			Assert.False(Core.WaitReady<IDrive>().keepWaiting);
			Assert.False(CoreBehaviour.I.WaitOver<IFurin>(BehaviourState.Ready).keepWaiting);

			Assert.False(Core.HasAO<TrapRectangle>());
			Core.AddAO<TrapRectangle, TrapRectangle>();
			var addOn = Core.GetAO<TrapRectangle>();
			Assert.True(Core.HasAO<TrapRectangle>());
			// The expected errors: a second add throws InvalidOperationException, a get after
			// removal throws InvalidOperationException, and removing a missing add-on throws
			// KeyNotFoundException.
			Assert.Throws<InvalidOperationException>(() => Core.AddAO<TrapRectangle, TrapRectangle>());
			Assert.Same(addOn, Core.GetAO<TrapRectangle>());
			Assert.True(Core.RemoveAO<TrapRectangle>());
			Assert.False(Core.HasAO<TrapRectangle>());
			Assert.Throws<InvalidOperationException>(() => Core.GetAO<TrapRectangle>());
			Assert.Throws<KeyNotFoundException>(() => Core.RemoveAO<TrapRectangle>());
		}

		[Fact]
		public void Core_CoroutineExPauseUnpauseStop_ObjectPoolCheckOutReturnResize()
		{
			Boot();
			var count = 0;
			IEnumerator Counter()
			{
				while (true)
				{
					count++;
					yield return null;
				}
			}
			// The counter adds one on each frame it runs, so three steps while running must add
			// exactly 3.
			var coroutine = Core.StartCoroutine(Counter);
			Assert.Equal(CoroutineState.Running, coroutine.GetState());
			var started = count;
			Step(3);
			Assert.Equal(started + 3, count);
			// Starting a coroutine that is already running must throw.
			Assert.Throws<InvalidOperationException>(() => coroutine.Start());
			coroutine.Pause();
			var paused = count;
			Step(3);
			Assert.Equal(paused, count);
			coroutine.Unpause();
			Step(2);
			Assert.True(count > paused);
			coroutine.Stop();
			Assert.Equal(CoroutineState.None, coroutine.GetState());
			var stopped = count;
			Step(2);
			Assert.Equal(stopped, count);

			var template = new GameObject("Template");
			var parent = new GameObject("Parent").transform;
			var size = 2;
			// A pool of 2 with growth allowed: the third CheckOut below must still give an object,
			// making 3 active and 0 available.
			var pool = Core.CreateObjectPool(template, size, true);
			Assert.Equal(size, pool.AvailableObjectCount());
			var taken = Enumerable.Range(0, size + 1).Select(_ => pool.CheckOut(parent)).ToList();
			Assert.All(taken, o => Assert.True(o.activeSelf && o.transform.parent == parent));
			Assert.Equal(size + 1, pool.ActiveObjectCount());
			Assert.Equal(0, pool.AvailableObjectCount());
			pool.Return(taken[0]);
			Assert.False(taken[0].activeSelf);
			Assert.Equal(1, pool.AvailableObjectCount());
			pool.ReturnAll();
			// After ReturnAll, all 3 objects, including the one made by growth, count as
			// available.
			Assert.Equal(size + 1, pool.AvailableObjectCount());
			Assert.Contains(pool.CheckOut(parent), taken);

			// A pool of 1 without growth gives null once its single object is out.
			var fixedPool = Core.CreateObjectPool(template, 1, false);
			Assert.NotNull(fixedPool.CheckOut(parent));
			Assert.Null(fixedPool.CheckOut(parent));
		}

		////////////////////////////////
		// J24 Units

		[Fact]
		public void Units_ExitThenEnterOnLateUpdate_OneRequestPerFrame_UseCases_LateCommands()
		{
			Boot();
			var unit = AddUnit<ProbeUnit>();
			var domain = unit.Domain;
			domain.RequestNextState<ProbeStateA>();
			// A second request before the loop runs must throw, and no state is entered until the
			// next step.
			Assert.Throws<InvalidOperationException>(() => domain.RequestNextState<ProbeStateB>());
			Assert.Null(domain.State);
			Step();
			Assert.IsType<ProbeStateA>(domain.State);
			IUnitState seen = null;
			domain.ReactiveUnitState.Subscribe(s => seen = s);
			domain.RequestNextState<ProbeStateB>();
			// The late command runs in the frame of the change and logs the state's name, so it
			// shows which state was current when it ran.
			domain.AddLateCommand(() => domain.log.Add("late " + domain.State.GetType().Name));
			Step();
			// Expected order: the late command sees ProbeStateA, and only then does A exit and B
			// enter.
			Assert.Equal(new[] { "A.Enter", "late ProbeStateA", "A.Exit", "B.Enter" }, domain.log);
			Assert.Same(domain.State, seen);
			Step();
			// A frame with no request adds nothing, so the log stays at 4 entries.
			Assert.Equal(4, domain.log.Count);

			domain.Add<ProbeUseCase, ProbeUseCase>();
			Assert.True(domain.Has<ProbeUseCase>());
			var useCase = domain.Get<ProbeUseCase>();
			Assert.Throws<InvalidOperationException>(() => domain.Add<ProbeUseCase, ProbeUseCase>());
			// Remove must return true and call the use case's Exit.
			Assert.True(domain.Remove<ProbeUseCase>());
			Assert.True(useCase.exited);
			Assert.False(domain.Has<ProbeUseCase>());
			Assert.Throws<InvalidOperationException>(() => domain.Get<ProbeUseCase>());
			Assert.Throws<KeyNotFoundException>(() => domain.Remove<ProbeUseCase>());
		}

		////////////////////////////////
		// J25 UConductor

		[Fact]
		public void Conductor_ChangesComposition_RequestWhileLoadingThrows_NextWaits()
		{
			var orchestra = Boot();
			var conductor = orchestra.Get<UConductor>();
			var top = orchestra.currentComposition;
			conductor.RequestChangeComposition("LevelSelect");
			// A change already under way makes a second request throw.
			Assert.Throws<InvalidOperationException>(() => conductor.RequestChangeComposition("Skin"));
			// Touches stay blocked while the composition loads, and are unblocked once it is
			// ready.
			Assert.True(Enabled(orchestra.TouchBlocker));
			Assert.True(conductor.WaitLoadingComposition().keepWaiting);
			StepUntil(() => orchestra.loadingCompositionState == LoadingCompositionState.Ready);
			Assert.Equal("LevelSelect", orchestra.currentComposition.name);
			Assert.Same(top, orchestra.previousComposition);
			Assert.False(Enabled(orchestra.TouchBlocker));
			// The old composition's first scene must have no roots left after the change.
			Assert.Empty(SceneManager.GetSceneByPath(top.scenePaths[0]).GetRootGameObjects());
			var piece = SceneManager.GetSceneByPath(orchestra.currentComposition.scenePaths[0]).GetRootGameObjects()[0].GetComponent<IPieceBehaviour>();
			Assert.True(piece.FulfillBehaviourState(BehaviourState.Ready));

			// RequestNextComposition during a change waits for it instead of throwing.
			conductor.RequestChangeComposition("Top");
			// Entered with the orchestra, RequestNextComposition waits for the running change to
			// Top, then asks for Skin, so Top ends as the previous composition.
			var next = new RequestNextComposition();
			next.Enter(orchestra);
			next.Invoke("Skin");
			StepUntil(() => orchestra.currentComposition.name == "Skin" && orchestra.loadingCompositionState == LoadingCompositionState.Ready);
			Assert.Equal("Top", orchestra.previousComposition.name);
		}

		////////////////////////////////
		// J26 Screens

		[Fact]
		public void Screens_CanvasAndViewAreaFollowResolutionAndOrientation_DialogOpensAndCloses()
		{
			// 1080 x 1920 is 1.777: Normal, no insets.
			var orchestra = Boot();
			// PlayerLoop.Reset between boots drops the first booted world before the next Boot.
			Assert.Equal(ResolutionCategory.Normal, orchestra.resolutionCategory);
			PlayerLoop.Reset();

			var width = 1080;
			var height = 2340;
			// Held in landscape at boot, the tall screen is all-screen too.
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			// Booted at 2340 by 1080 while held in landscape, the ratio is still above 1.78.
			Assert.Equal(ResolutionCategory.AllScreenDisplay_Android, Boot(height, width).resolutionCategory);
			PlayerLoop.Reset();

			orchestra = Boot(width, height);
			// 2340 / 1080 is about 2.17, above 1.78, so this portrait boot is expected to be
			// all-screen.
			Assert.True((double)height / width > 1.78);
			Assert.Equal(ResolutionCategory.AllScreenDisplay_Android, orchestra.resolutionCategory);
			var screen = Root<Kitte.ScreenTop.ScreenTop>("Scenes/ScreenTop").Domain;
			var insetPortrait = orchestra.orchestraSettings.screenTypeOffsetsDefault.androidAllScreenDisplayPortrait;
			var insetLandscape = orchestra.orchestraSettings.screenTypeOffsetsDefault.androidAllScreenDisplayLandscape;
			Assert.Same(orchestra.Behaviour.cameraScreen, screen.CanvasRoot.worldCamera);
			Assert.Equal((Vector2)orchestra.orchestraSettings.referenceResolutionPortrait, screen.CanvasScalerRoot.referenceResolution);
			Assert.Equal(Vector2.zero, screen.ViewArea.anchoredPosition);
			// The top inset is the gap between the top edges of ViewArea and ViewAreaAdjustHeight,
			// and the bottom inset is the gap between their bottom edges.
			Assert.Equal(insetPortrait.top, screen.ViewArea.offsetMax.y - screen.ViewAreaAdjustHeight.offsetMax.y);
			Assert.Equal(insetPortrait.bottom, screen.ViewAreaAdjustHeight.offsetMin.y - screen.ViewArea.offsetMin.y);

			Screen.orientation = ScreenOrientation.LandscapeLeft;
			// One frame after the orientation changes, the reference resolution, insets and
			// current resolution must follow the landscape values.
			Step();
			Assert.False(orchestra.isPortrait);
			Assert.Equal((Vector2)orchestra.orchestraSettings.referenceResolutionLandscape, screen.CanvasScalerRoot.referenceResolution);
			Assert.Equal(insetLandscape.top, screen.ViewArea.offsetMax.y - screen.ViewAreaAdjustHeight.offsetMax.y);
			Assert.Equal(insetLandscape.left, screen.ViewAreaAdjustWidth.offsetMin.x - screen.ViewArea.offsetMin.x);
			Assert.Equal(insetLandscape.right, screen.ViewArea.offsetMax.x - screen.ViewAreaAdjustWidth.offsetMax.x);
			// The current resolution swaps to 2340 by 1080.
			Assert.Equal(new Vector2Int(height, width), orchestra.actualResolutionCurrent);

			// Move gives back the layout it left, Center here.
			Assert.Equal(ScreenExteriorLayout.Center, screen.Get<MoveViewArea>().Move(ScreenExteriorLayout.Left));
			// Moved left by one full screen width: 2340, the width in landscape.
			Assert.Equal(new Vector2(-height, 0), screen.ViewArea.anchoredPosition);
			Assert.Equal(ScreenExteriorLayout.Left, screen.ExteriorLayout);

			var prefab = new GameObject("Dialog");
			// The dialog is put under transformUrgent, and the urgent touch blocker is on until
			// the dialog closes.
			var dialog = orchestra.Get<UManageDialog>().CreateDialog(prefab);
			Assert.Same(orchestra.Behaviour.transformUrgent, dialog.transform.parent);
			Assert.True(Enabled(orchestra.Behaviour.touchBlockerUrgent));
			orchestra.Get<UManageDialog>().CloseDialog();
			Assert.False(Enabled(orchestra.Behaviour.touchBlockerUrgent));
		}

		////////////////////////////////
		// J27 Drive loaders

		[Fact]
		public void Drive_LoadersFillHandlers_DisposeUnloads()
		{
			Boot();
			var load = Core.Get<IDrive>().Get<Wellano.Drive.ULoad>();
			var settings = load.LoadFromResources<OrchestraSettings>("Settings/OrchestraSettings");
			// Right after the request the handler is still loading and its wait still holds.
			Assert.Equal(ResourceLoadState.Loading, settings.State);
			Assert.True(settings.WaitReady().keepWaiting);
			var all = load.Load("Compositions", new ResourcesAllLoader<Composition[], Composition>());
			// Both loads finish only on later frames.
			StepUntil(() => settings.State == ResourceLoadState.Ready && all.State == ResourceLoadState.Ready);
			// The loaded values are compared with a direct Resources load of the same paths.
			Assert.Equal(Resources.Load<OrchestraSettings>("Settings/OrchestraSettings").referenceResolutionPortrait, settings.Value.referenceResolutionPortrait);
			Assert.Equal(Resources.LoadAll("Compositions", typeof(Composition)).Length, all.Value.Length);
			Assert.Contains(all.Value, c => c.name == "Top");
			// Disposing a handler unloads it and clears its value.
			settings.Dispose();
			Assert.Equal(ResourceLoadState.Unloaded, settings.State);
			Assert.Null(settings.Value);

			// A local server answers the texture request with a PNG header, echoes the posted JSON,
			// and answers a post to "fail" with an HTTP error.
			var listener = new HttpListener();
			// The port is 41000 plus the process id modulo 1000, so it lies between 41000 and
			// 41999, and test processes running at once usually differ.
			var prefix = "http://127.0.0.1:" + (41000 + Environment.ProcessId % 1000) + "/";
			listener.Prefixes.Add(prefix);
			listener.Start();
			string posted = null;
			var server = new Thread(() =>
			{
				// Answers exactly 3 requests, one for each load below, and then the thread ends.
				for (var i = 0; i < 3; i++)
				{
					var context = listener.GetContext();
					byte[] body;
					if (context.Request.Url.AbsolutePath == "/fail")
					{
						context.Response.StatusCode = 500;
						body = Encoding.UTF8.GetBytes("Internal Server Error");
					}
					else if (context.Request.HttpMethod == "POST")
					{
						posted = new StreamReader(context.Request.InputStream).ReadToEnd();
						body = Encoding.UTF8.GetBytes(posted);
					}
					else
					{
						// 24 bytes; 7 and 3 go in the low bytes of the big-endian width and height
						// fields of the header, which the width and height asserts read back.
						body = new byte[24];
						new byte[] { 0x89, 0x50, 0x4E, 0x47 }.CopyTo(body, 0);
						body[19] = 7;
						body[23] = 3;
					}
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
			});
			server.Start();
			try
			{
				var texture = load.Load(prefix + "image.png", new TextureLoader());
				var json = "{\"referenceResolutionPortrait\":{\"x\":5,\"y\":6}}";
				var reply = load.Load(prefix + "api", new NetworkPostJsonLoader<OrchestraSettingsReply>(json));
				var failed = load.Load(prefix + "fail", new NetworkPostJsonLoader<OrchestraSettingsReply>(json));
				// The network loads get a limit of 3000 frames instead of 600.
				StepUntil(() => texture.State == ResourceLoadState.Ready && reply.State == ResourceLoadState.Ready && failed.State == ResourceLoadState.Ready, 3000);
				Assert.Equal(7, texture.Value.width);
				Assert.Equal(3, texture.Value.height);
				Assert.Equal(json, posted);
				Assert.Equal(new Vector2Int(5, 6), reply.Value.referenceResolutionPortrait);
				// A downloaded texture is destroyed when its handler is disposed.
				var image = texture.Value;
				texture.Dispose();
				Step();
				// Compared with == so that a destroyed object counts as null, one step after the
				// handler was disposed.
				Assert.True(image == null);
				// An error answer gives no asset.
				Assert.Null(failed.Value);
			}
			finally
			{
				// Join has a 5 second limit, so a request that never came cannot hang the test,
				// and the listener stops in any case.
				server.Join(5000);
				listener.Stop();
			}
		}

		/// <summary>
		/// The field name matches the key in the posted JSON, so the echoed reply fills
		/// referenceResolutionPortrait.
		/// </summary>
		[Serializable]
		public class OrchestraSettingsReply
		{
			public Vector2Int referenceResolutionPortrait;
		}

		////////////////////////////////
		// J28 Gnosis

		[Fact]
		public void Gnosis_TouchesBecomeGesturesByFingerCount()
		{
			Boot();
			var subscribe = Core.Get<IGnosis>().Get<USubscribeGesture>();
			var seen = new List<string>();
			foreach (var type in new[] { GestureType.Press, GestureType.Release, GestureType.Move, GestureType.Tap, GestureType.Swipe })
			{
				for (var fingers = 0; fingers <= 2; fingers++)
				{
					// Release and Swipe are subscribed only for 0 and 1 fingers; every other type
					// also gets 2.
					if (type == GestureType.Release || type == GestureType.Swipe ? fingers > 1 : false) continue;
					var name = type + " " + fingers;
					// name is declared in each iteration, so each handler logs its own type and
					// finger count, and the size of the pointer list.
					subscribe.Subscribe(type, fingers, (o, args) => seen.Add(name + " x" + args.pointers.Count));
				}
			}
			void Touches(params (int finger, float x, float y, TouchPhase phase)[] touches)
			{
				// Each call sets one frame of touches and steps once; Touches() with no argument
				// gives a frame with no touch.
				Input.SetTouches(touches.Select(t => new Touch { fingerId = t.finger, position = new Vector2(t.x, t.y), phase = t.phase }).ToArray());
				Step();
			}

			// A tap: press and release in place.
			Touches((0, 500, 500, TouchPhase.Began));
			Touches((0, 500, 500, TouchPhase.Ended));
			Touches();
			// Expected for a tap: Release is reported with 0 fingers, Tap with 1.
			Assert.Equal(new[] { "Press 1 x1", "Release 0 x1", "Tap 1 x1" }, seen);

			// A swipe: one finger dragged further than the swipe distance, quickly.
			seen.Clear();
			// Twice the swipe distance, so the drag is sure to go past it.
			var far = GnosisDef.swipeDistance * 2f;
			Touches((0, 100, 100, TouchPhase.Began));
			Touches((0, 100 + far, 100, TouchPhase.Moved));
			Touches((0, 100 + far, 100, TouchPhase.Ended));
			Touches();
			Assert.Equal(new[] { "Press 1 x1", "Move 1 x1", "Release 0 x1", "Swipe 1 x1" }, seen);

			// Two fingers: the second press raises the two-finger press; neither tap is a one-finger tap.
			seen.Clear();
			Touches((0, 100, 100, TouchPhase.Began));
			Touches((0, 100, 100, TouchPhase.Stationary), (1, 300, 300, TouchPhase.Began));
			Touches((0, 100, 100, TouchPhase.Ended), (1, 300, 300, TouchPhase.Ended));
			Touches();
			// The second finger raises a two-finger Press; the release and tap then carry both
			// pointers.
			Assert.Equal(new[] { "Press 1 x1", "Press 2 x1", "Release 0 x2", "Tap 2 x2" }, seen);
		}

		////////////////////////////////
		// J29 Furin

		[Fact]
		public void Furin_PlaysFromPool_Mutes_Stops_Unloads()
		{
			Boot();
			var furin = Core.Get<Wellano.Furin.Furin>();
			// The pool size at boot, used below to fill every source.
			var pool = furin.audioSourcePoolStack.Count;
			furin.Get<UPlay>().PlaySE(Sound.IngameCutter, 0.5f, true);
			var uri = UPlay.PATH_RESOURCES_SOUNDS_ROOT + Sound.IngameCutter;
			// Load must hand back the handler PlaySE used, since the playing clip must be that
			// handler's value.
			var handler = furin.Get<Wellano.Furin.ULoad>().Load(uri);
			StepUntil(() => furin.audioSourceOccupiedList.Count == 1);
			var source = furin.audioSourceOccupiedList[0];
			Assert.True(source.isPlaying && source.loop);
			Assert.Equal(0.5f, source.volume);
			Assert.Same(handler.Value, source.clip);
			Assert.Equal(pool - 1, furin.audioSourcePoolStack.Count);

			furin.Get<UMute>().Mute(true);
			Assert.True(furin.Get<UMute>().IsMute);
			// Mute must reach the playing source and every source still in the pool.
			Assert.True(source.mute && furin.audioSourcePoolStack.All(s => s.mute));

			// More sounds than sources: the extra one is dropped.
			for (var i = 0; i < pool; i++) furin.Get<UPlay>().PlaySE(Sound.IngameCutter);
			// One source was already playing the looped sound, so the loop fills all the rest and
			// its last sound gets no source.
			Assert.Equal(pool, furin.audioSourceOccupiedList.Count);
			Assert.Empty(furin.audioSourcePoolStack);

			// StopAll must return every source to the pool and stop the looped one.
			furin.Get<UStop>().StopAll();
			Assert.Empty(furin.audioSourceOccupiedList);
			Assert.Equal(pool, furin.audioSourcePoolStack.Count);
			Assert.False(source.isPlaying);

			// A sound that is over gives its source back to the pool.
			furin.Get<UPlay>().PlaySE(Sound.IngameCutter);
			Assert.Single(furin.audioSourceOccupiedList);
			Step();
			// Without loop, the sound is over after one frame and its source goes back to the
			// pool.
			Assert.Empty(furin.audioSourceOccupiedList);
			Assert.Equal(pool, furin.audioSourcePoolStack.Count);

			furin.Get<UUnload>().Unload(uri);
			Assert.Equal(ResourceLoadState.Unloaded, handler.State);
			// After Unload, a new Load must give a new handler, not the unloaded one.
			Assert.NotSame(handler, furin.Get<Wellano.Furin.ULoad>().Load(uri));
		}

		////////////////////////////////
		// J30 Xeno Ads

		[Fact]
		public void Ads_AdmobIronSourceAndDev_FailedLoadsEndTheFlow()
		{
			Boot();
			var ads = Core.Get<Ads>();
			var interstitial = ads.Get<IInterstitial>();
			// The interstitial expected at boot is the AdMob one.
			Assert.IsType<InterstitialAdmob>(interstitial);

			// SafetyInterstitial: touches blocked while the ad shows, next one loading after it closes.
			Core.AddAO<SafetyInterstitial, SafetyInterstitial>();
			var completed = false;
			Core.GetAO<SafetyInterstitial>().Show(() => completed = true);
			Assert.True(Enabled(Core.Get<Orchestra>().TouchBlocker));
			StepUntil(() => completed);
			Assert.False(Enabled(Core.Get<Orchestra>().TouchBlocker));
			// After it closes, the next interstitial must be loading or already loaded.
			Assert.Contains(interstitial.AdStateCurrent, new[] { AdState.Loading, AdState.Ready });

			// Rewarded video: rewarded before it closes.
			var video = ads.Get<IRewardBasedVideo>();
			video.Show();
			StepUntil(() => !video.WaitClosed().keepWaiting);
			Assert.Equal(AdState.Closed, video.AdStateCurrent);
			Assert.True(video.IsRewarded);

			// Banner: shown once loaded.
			var banner = ads.Get<IBanner>();
			banner.Show();
			StepUntil(() => banner.AdStateCurrent == AdState.Ready);

			// TrapRectangle: every third show is a trap.
			Core.AddAO<TrapRectangle, TrapRectangle>();
			var trap = Core.GetAO<TrapRectangle>();
			var interval = 3;
			// With an interval of 3, the third and sixth of six shows are expected to be traps.
			trap.Init(interval, 1, AdBannerPosition.Center, 2, AdBannerPosition.Bottom);
			Assert.Equal(new[] { false, false, true, false, false, true }, Enumerable.Range(1, 6).Select(_ => trap.Show()));

			// IronSource: loads answered on the loop; a rewarded video rewards and closes.
			var ironInterstitial = new InterstitialIronSource();
			ironInterstitial.Enter(ads);
			ironInterstitial.Create();
			ironInterstitial.Show();
			StepUntil(() => ironInterstitial.AdStateCurrent == AdState.Closed);
			var ironVideo = new RewardBasedVideoIronSource();
			ironVideo.Enter(ads);
			ironVideo.Create();
			// The video is shown only once IronSource reports it available.
			StepUntil(() => IronSource.Agent.isRewardedVideoAvailable());
			ironVideo.Show();
			StepUntil(() => ironVideo.AdStateCurrent == AdState.Closed);
			Assert.True(ironVideo.IsRewarded);

			// Dev media: closed at once, the video counts as watched.
			var devInterstitial = new InterstitialDev();
			devInterstitial.Show();
			Assert.False(devInterstitial.WaitClosed().keepWaiting);
			var devVideo = new RewardBasedVideoDev();
			devVideo.Show();
			Assert.True(devVideo.IsRewarded && devVideo.AdStateCurrent == AdState.Closed);

			// Failed loads: the rewarded video ends Failed without a reward; the interstitials
			// end Failed after their wait, and SafetyInterstitial completes and unblocks touches.
			GoogleMobileAds.Api.MobileAds.FailLoads = true;
			// From here every AdMob and IronSource load fails.
			IronSource.FailLoads = true;
			video.Show();
			ironInterstitial.Show();
			completed = false;
			Core.GetAO<SafetyInterstitial>().Show(() => completed = true);
			// The rewarded video must end Failed with no reward, and SafetyInterstitial must still
			// complete.
			StepUntil(() => completed && !video.WaitClosed().keepWaiting);
			Assert.Equal(AdState.Failed, video.AdStateCurrent);
			Assert.False(video.IsRewarded);
			Step();
			Assert.Equal(AdState.Failed, interstitial.AdStateCurrent);
			completed = false;
			Core.GetAO<SafetyInterstitial>().Show(() => completed = true);
			// Steps the interstitial wait time times 60 frames, plus 30 more, before checking that
			// both interstitials ended Failed and touches are unblocked.
			Step((int)(AdsDef.ADMOB_INTERSTITIAL_WAIT_TIME * 60) + 30);
			Assert.Equal(AdState.Failed, interstitial.AdStateCurrent);
			Assert.Equal(AdState.Failed, ironInterstitial.AdStateCurrent);
			Assert.True(completed);
			Assert.False(Enabled(Core.Get<Orchestra>().TouchBlocker));
		}

		////////////////////////////////
		// J31 Xeno Firebase

		[Fact]
		public void Firebase_SendOnceAndPerPeriod_RemoteConfigDevValues()
		{
			Boot();
			var send = Core.Get<IAnalytics>().Get<SendEvent>();
			// The analytics record each event as a line of the event name and its parameters in
			// braces.
			var logged = Firebase.Analytics.FirebaseAnalytics.Logged;
			logged.Clear();
			send.AddParameter("stage", "3").AddParameter("mode", "cut").Send("start");
			Assert.Equal(new[] { "start {stage=3, mode=cut}" }, logged);

			logged.Clear();
			send.SendOnce("first");
			send.SendOnce("first");
			// SendOnce logs only the first time, with a time parameter.
			Assert.Single(logged, l => l.StartsWith("first {time="));
			send.SendOncePerPeriod("first", PeriodType.Day, 1);
			Assert.Single(logged);
			// Writes the stored send time, under the MD5 of the event name, as two days ago, so
			// the one-day period below has passed and the event is sent again.
			PlayerPrefs.SetString(Wellano.Aegis.Hash.ComputeMD5("first"), DateTime.UtcNow.AddDays(-2).ToString(CultureInfo.InvariantCulture));
			send.SendOncePerPeriod("first", PeriodType.Day, 1);
			Assert.Equal(2, logged.Count(l => l.StartsWith("first ")));
			// An event sent for the first time is sent even with a 7-day period.
			send.SendOncePerPeriod("weekly", PeriodType.Day, 7);
			Assert.Single(logged, l => l.StartsWith("weekly "));
			// A send stored under one culture is still read after the device culture changes.
			var culture = CultureInfo.CurrentCulture;
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo("en-US");
				// The day number is above 12, so text written under en-US cannot be read as a
				// valid de-DE date by accident.
				send.SendOnce("monthly", new DateTime(2026, 1, 31));
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				send.SendOncePerPeriod("monthly", PeriodType.Day, 1);
				// Two monthly lines: the old send was read back under de-DE and its period of one
				// day had passed.
				Assert.Equal(2, logged.Count(l => l.StartsWith("monthly ")));
			}
			finally
			{
				// Restores the culture even when an assert fails, so later tests run under the
				// culture they started with.
				CultureInfo.CurrentCulture = culture;
			}

			var remote = AddUnit<RemoteConfigBehaviour>().Domain;
			long number = 42;
			remote.Get<UConstruct>().AddDefault("number", number).AddDefault("text", "abc");
			var fetch = remote.Get<UConstruct>().RequestFetchAsync();
			// The fetch is still pending right after the request, and ends on a later frame.
			Assert.True(fetch.keepWaiting);
			StepUntil(() => !fetch.keepWaiting);
			Assert.Equal(number, remote.Get<UGetValues>().GetLongValue("number"));
			Assert.Equal("abc", remote.Get<UGetValues>().GetStringValue("text"));
			// Adding a default with a key already present throws ArgumentException.
			Assert.Throws<ArgumentException>(() => remote.Get<UConstruct>().AddDefault("number", number));
		}

		////////////////////////////////
		// J32 Xeno device add-ons

		[Fact]
		public void Device_CaptureOneAtATime_FlashlightUnusableHere_ShareLogs()
		{
			Boot();
			var screenshot = AddUnit<ScreenshotBehaviour>().Domain;
			var rect = new Rect(0, 0, 64, 32);
			var handler = screenshot.Get<UCapture>().CapturePartialScreen(rect);
			// Only one capture may run at a time: while the partial one is pending, a full capture
			// gives null.
			Assert.Null(screenshot.Get<UCapture>().CaptureFullScreen());
			Assert.True(handler.WaitCapture().keepWaiting);
			// The capture is done after one frame, with the texture at the size of the rect, 64 by
			// 32.
			Step();
			Assert.Equal((int)rect.width, handler.capturedTexture.width);
			Assert.Equal((int)rect.height, handler.capturedTexture.height);
			var full = screenshot.Get<UCapture>().CaptureFullScreen();
			Step();
			Assert.Equal(Screen.width, full.capturedTexture.width);
			// Unloading a capture clears its texture.
			full.Unload();
			Assert.Null(full.capturedTexture);

			var flashlight = AddUnit<FlashlightBehaviour>();
			// The flashlight is expected to be unusable here, so switching it on fails.
			Assert.False(flashlight.Domain.Get<UCanUse>().CanUse());
			Assert.False(flashlight.Domain.Get<USwitch>().Switch(true));

			var output = new StringWriter();
			var old = Console.Out;
			// Console output is captured to check what ShareText writes, and restored in finally
			// even when the call throws.
			Console.SetOut(output);
			try
			{
				Wellano.Xeno.SocialHub.SocialHub.ShareText("hello", "subject");
			}
			finally
			{
				Console.SetOut(old);
			}
			Assert.Contains("\"hello\"", output.ToString());
			Assert.Contains("\"subject\"", output.ToString());
		}
	}
}
