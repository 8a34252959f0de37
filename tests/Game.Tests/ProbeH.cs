using Xunit;
using Xunit.Abstractions;
using static Game.Tests.GameHost;
namespace Game.Tests
{
	public class ProbeH
	{
		private readonly ITestOutputHelper o;
		public ProbeH(ITestOutputHelper o) { this.o = o; }
		[Fact]
		public void P()
		{
			var h = Play(7);
			h.CutAt(0.25f); h.CutAt(0.75f);
			var screen = Find<Kitte.ScreenGame.ScreenGame>()[0];
			System.Action<Wellano.Mies.ButtonEx> click = b => { System.Action a = null; a = () => { UnityEngine.PlayerLoop.OnFrame -= a; b.OnClick.Invoke(); }; UnityEngine.PlayerLoop.OnFrame += a; h.Frames(60); };
			click(screen.buttonPlayRedo);
			o.WriteLine("after undo " + Content.GetCurrentPieces().Value);
			click(screen.buttonPlayReset);
			o.WriteLine("after reset " + Content.GetCurrentPieces().Value);
			h.CutAt(0.25f);
			h.Click("buttonPlayReset");
			o.WriteLine("after host reset " + Content.GetCurrentPieces().Value);
		}
	}
}
