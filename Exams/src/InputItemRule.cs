/*
 * Immutable rule that pairs an action with a target index and a trigger value; all three are fixed
 * in the constructor.
 */
using System.Windows.Controls;

namespace Exams
{
    public class InputItemRule
    {
        public InputItemRule(InputItemRuleAction action, int target, object trigger)
        {
            Action = action;
            TargetIndex = target;
            TriggerValue = trigger;
        }

        public InputItemRuleAction Action { get; }
        public int TargetIndex { get; }
        public object TriggerValue { get; }
    }
  
}
