/*
 * Declares the move view contract: reset via InitializeView, then play commands, optionally
 * immediately.
 */
using HeavisideCreations.Time;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface IMoveCommandView : ITalkCommandView, IPausable
    {
        void InitializeView();
        void PlayCommand(IMoveCommand command, bool isImmediate);
    }
}
