/*
 * Holds one expandable display group: a description and an observable list of ActionDisplay
 * entries.
 */
using GartaTix.FTU.FunctionGroup;
using System.Collections.ObjectModel;

namespace GartaTix.MVVM.Model
{
    public class ActionNode
    {
        private ObservableCollection<ActionDisplay> actions;
        private string description;
        private bool expanded;

        /// <summary>
        /// Starts expanded with an empty list, so Actions is not null unless a caller assigns null.
        /// </summary>
        public ActionNode()
        {
            expanded = true;
            actions = new ObservableCollection<ActionDisplay>();
        }

        /// <summary>
        /// These setters raise no change notification; only changes inside the collection are
        /// observable.
        /// </summary>
        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public ObservableCollection<ActionDisplay> Actions
        {
            get { return actions; }
            set { actions = value; }
        }
    }
}
