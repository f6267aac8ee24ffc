// Base of the tests that run the engine stand-in: they never run in parallel (one engine), and the
// host logs a script's exception and goes on, as Unity does, so a test fails on any.
using System;
using System.IO;
using Xunit;

[Collection("Engine")]
public abstract class EngineTest : IDisposable
{
	readonly TextWriter stderr = Console.Error;
	readonly StringWriter errors = new StringWriter();

	protected EngineTest()
	{
		Console.SetError(errors);
	}

	public void Dispose()
	{
		Console.SetError(stderr);
		Assert.True(errors.ToString() == "", errors.ToString());
	}
}
