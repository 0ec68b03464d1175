/*
 * Declares the appear view contract: reset via InitializeView, then play commands, optionally
 * immediately.
 */
using HeavisideCreations.Time;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface IAppearCommandView : ITalkCommandView, IPausable
    {
        void InitializeView();
        void PlayCommand(IAppearCommand command, bool isImmediate);
    }
}
