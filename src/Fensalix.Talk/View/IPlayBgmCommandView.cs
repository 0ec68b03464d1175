/*
 * Declares a disposable, pausable BGM view that resets via InitializeView and plays commands,
 * optionally immediately.
 */
using System;
using HeavisideCreations.Time;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface IPlayBgmCommandView : ITalkCommandView, IPausable, IDisposable
    {
        void InitializeView();
        void PlayCommand(IPlayBgmCommand command, bool isImmediate);
    }
}
