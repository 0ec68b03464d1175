/*
 * Declares a disposable, pausable view that plays show-image commands and has no InitializeView.
 */
using System;
using HeavisideCreations.Time;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface IShowImageCommandView : ITalkCommandView, IPausable, IDisposable
    {
        void PlayCommand(IShowImageCommand command);
    }
}
