/*
 * Declares the disappear view contract; InitializeView takes the controllable character collection
 * before disappear commands are played.
 */
using HeavisideCreations.Time;
using Fensalix.Character;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface IDisappearCommandView : ITalkCommandView, IPausable
    {
        void InitializeView(IControllableCharacterCollection characterCollection);
        void PlayCommand(IDisappearCommand command, bool isImmediate);
    }
}
