/*
 * Declares a disposable, pausable background image view with separate overloads for show, start
 * and finish image commands.
 */
using System;
using HeavisideCreations.Time;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface IBackgroundImageView : ITalkCommandView, IPausable, IDisposable
    {
        void InitializeView();
        void PlayCommand(IShowImageCommand command);
        void PlayCommand(IStartImageCommand command);
        void PlayCommand(IFinishImageCommand command);
    }
}
