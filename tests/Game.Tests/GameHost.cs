// Shared start for the game tests: a new app run through the example's Host, with its own PlayerPrefs file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kitte;
using Kitte.ScreenGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Wellano;

namespace Game.Tests
{
	public static class GameHost
	{
		/// <summary>
		/// Resets the engine, lets setup write PlayerPrefs (and RemoteSettings) before the game
		/// runs, then boots; the static Tokyo flag is per app run, so it starts cleared.
		/// </summary>
		public static Example.Host Start(Action setup = null, bool japanese = false, string prefsPath = null, bool closeDialogs = true)
		{
			PlayerLoop.Reset();
			Kitte.ScreenTop.ScreenTopDomain.isShowTokyoAds = false;
			if (prefsPath == null)
			{
				prefsPath = TempPrefs();
			}
			PlayerPrefs.UseFile(prefsPath);
			setup?.Invoke();
			PlayerPrefs.Save();
			var host = new Example.Host();
			Log = host.Boot(japanese: japanese, prefsPath: prefsPath);
			if (closeDialogs)
			{
				host.CloseDialogs();
			}
			return host;
		}

		public static string Log;

		/// <summary>
		/// Skin unlock dialogs (on Top, or after a clear) block the screen until the player closes them.
		/// </summary>
		public static void CloseDialogs(this Example.Host host)
		{
			while (Find<DialogSkinUnlocked>().Count > 0)
			{
				host.Click("buttonClose");
			}
		}

		/// <summary>
		/// Boots with current_stage = index and presses Start.
		/// </summary>
		public static Example.Host Play(int index, Action setup = null, bool japanese = false, string prefsPath = null)
		{
			var host = Start(() =>
			{
				PlayerPrefs.SetInt("current_stage", index);
				for (var i = 1; i <= index; i++) PlayerPrefs.SetInt("Score_" + i, PlayerPrefs.GetInt("Score_" + i));
				setup?.Invoke();
			}, japanese, prefsPath);
			Log += host.Click("buttonStart");
			return host;
		}

		public static string Current => Core.Get<Orchestra>().currentComposition.name;
		public static StageManagement Stages => Core.GetAO<StageManagement>();
		public static GameState State => Core.GetAO<ScoreManagement>().gameState.Value;
		public static IContentGame Content => Core.Get<IContentGame>();

		/// <summary>
		/// A one-finger drag between two world points of the game field.
		/// </summary>
		public static string CutWorld(this Example.Host host, float x1, float y1, float x2, float y2)
		{
			var a = ScreenPoint(x1, y1);
			var b = ScreenPoint(x2, y2);
			return host.Cut(a.x, a.y, b.x, b.y);
		}

		public static Vector2 ScreenPoint(float x, float y)
		{
			return ((IUseCutter)Content).GetCamera().WorldToScreenPoint(new Vector3(x, y, 0f));
		}

		/// <summary>
		/// Two fingers down at once on two world points, then both lifted.
		/// </summary>
		public static void TwoFingerCut(this Example.Host host, float x1, float y1, float x2, float y2)
		{
			var a = ScreenPoint(x1, y1);
			var b = ScreenPoint(x2, y2);
			foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Stationary, TouchPhase.Ended })
			{
				Input.SetTouches(new Touch { fingerId = 0, position = a, phase = phase }, new Touch { fingerId = 1, position = b, phase = phase });
				PlayerLoop.Step();
			}
			Input.SetTouches();
			host.Frames(30);
		}

		/// <summary>
		/// Components T on the loaded screens and under the core (dialogs), depth first.
		/// </summary>
		public static List<T> Find<T>() where T : class
		{
			var roots = Core.Get<Orchestra>().currentComposition.scenePaths
				.SelectMany(p => SceneManager.GetSceneByPath(p).GetRootGameObjects()).ToList();
			roots.Add(CoreBehaviour.I.gameObject);
			var result = new List<T>();
			var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
			while (stack.Count > 0)
			{
				var t = stack.Pop();
				result.AddRange(t.gameObject.GetComponents<T>());
				for (var i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
			}
			return result;
		}

		/// <summary>
		/// A vertical cut through the divisible shape at the given share of its width from the left.
		/// </summary>
		public static string CutAt(this Example.Host host, float share)
		{
			var points = Stages.SelectedStage.settings.shapes.First(s => s.sliceType == MeshSlicer.SliceType.Divisible).points;
			var x = points.Min(p => p.x) + (points.Max(p => p.x) - points.Min(p => p.x)) * share;
			return host.CutWorld(x, points.Min(p => p.y) - 1f, x, points.Max(p => p.y) + 1f);
		}

		public static string TempPrefs() => Path.Combine(Path.GetTempPath(), "kitte-" + Guid.NewGuid().ToString("N") + ".json");
	}
}
