/*
 * Declares the choice view contract; InitializeView takes the choice masters keyed by string
 * before commands are played.
 */
using System.Collections.Generic;
using HeavisideCreations.Time;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface IChoiceCommandView : ITalkCommandView, IPausable
    {
        void InitializeView(IReadOnlyDictionary<string, IChoiceMaster> choiceMasterDictionary);
        void PlayCommand(IChoiceCommand command, bool isImmediate);
    }
}
