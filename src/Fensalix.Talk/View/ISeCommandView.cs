/*
 * Declares the sound effect view contract; its PlayCommand has no immediate flag.
 */
using HeavisideCreations.Time;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface ISeCommandView : ITalkCommandView, IPausable
    {
        void InitializeView();
        void PlayCommand(ISeCommand command);
    }
}
