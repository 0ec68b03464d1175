/*
 * Declares a disposable, pausable view that plays camera field-of-view commands, animated or
 * immediately.
 */
using System;
using HeavisideCreations.Time;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface IChangeCameraFovCommandView : ITalkCommandView, IPausable, IDisposable
    {
        void InitializeView();
        void PlayCommand(IChangeCameraFovCommand command, bool isImmediate);
    }
}
