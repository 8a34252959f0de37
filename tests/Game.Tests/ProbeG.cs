using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
namespace Game.Tests
{
	public class ProbeG
	{
		private readonly ITestOutputHelper o;
		public ProbeG(ITestOutputHelper o) { this.o = o; }
		[Fact]
		public void Boot()
		{
			PlayerLoop.Reset();
			var h = new Example.Host();
			var sw = System.Diagnostics.Stopwatch.StartNew();
			o.WriteLine(h.Boot());
			o.WriteLine(h.Show());
			o.WriteLine("ms " + sw.ElapsedMilliseconds);
		}
	}
}
