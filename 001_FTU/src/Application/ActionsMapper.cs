/*
 * Turns the category-to-actions dictionary into ActionNode objects. The categories are sorted with
 * ActionOrder, and each node gets the category name as its description plus that category's
 * actions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace GartaTix.Application
{
    using GartaTix.FTU.FunctionGroup;
    using GartaTix.MVVM.Model;

    public class ActionsMapper
    {
        public ObservableCollection<ActionNode> MapToActionNodes(Dictionary<string, List<ActionDisplay>> actions)
        {
            ObservableCollection<ActionNode> actionNodes = new ObservableCollection<ActionNode>();

            // OrderBy is a stable sort, so categories that ActionOrder treats as equal (all
            // unlisted ones) keep the dictionary's enumeration order.
            IOrderedEnumerable<string> orderedKeys = actions.Keys.OrderBy(x => x, new ActionOrder());
            foreach (string key in orderedKeys)
            {
                actionNodes.Add(createActionNode(key, actions[key]));
            }

            return actionNodes;
        }

        private ActionNode createActionNode(string nodeInfo, List<ActionDisplay> nodeActions)
        {
            // The ObservableCollection constructor copies the list's items, so later changes to
            // the source list don't appear in the node.
            ActionNode actionNode = new ActionNode()
            {
                Description = nodeInfo,
                Actions = new ObservableCollection<ActionDisplay>(nodeActions)
            };

            return actionNode;
        }
    }
}
