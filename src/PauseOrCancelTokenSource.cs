/*
 * Owns one pause source and one cancellation source; each read of Token wraps both in a new
 * PauseOrCancelToken, so every token handed out shares the same pause and cancel state.
 */
using System;
using System.Threading;

public class PauseOrCancelTokenSource : IDisposable
{
    private PauseTokenSource pts = new PauseTokenSource();
    private CancellationTokenSource cts = new CancellationTokenSource();

    public PauseOrCancelToken Token { get { return new PauseOrCancelToken(pts, cts); } }

    public void Pause() { pts.IsPaused = true; }
    public void Resume() { pts.IsPaused = false; }
    public bool IsPaused() { return pts.IsPaused; }

    public void Cancel() { cts.Cancel(); }

    public bool IsDisposed { get { return cts == null; } }
    public void Dispose()
    {
        if (cts != null)
        {
            cts.Dispose();
            cts = null;
        }
    }
}
