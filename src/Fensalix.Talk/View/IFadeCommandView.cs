/*
 * Declares the fade view contract, with separate fade-out and fade-in methods that each take an
 * immediate flag.
 */
using HeavisideCreations.Time;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface IFadeCommandView : ITalkCommandView, IPausable
    {
        void InitializeView();

        void PlayFadeOutCommand(IFadeOutCommand fadeOutCommand, bool isImmediate);
        void PlayFadeInCommand(IFadeInCommand fadeInCommand, bool isImmediate);
    }
}
