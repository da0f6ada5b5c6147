/*
 * Orders category names: names in the priority list come first, in list order, and all other names
 * follow. For example, Compare("Test", "Other") gives indexes 1 and -1, so the result is -1 and
 * Test sorts first. Two unlisted names both get -1 and compare as equal.
 */
using System.Collections.Generic;

namespace GartaTix.Application
{
    internal class ActionOrder : IComparer<string>
    {
        public List<string> priority;

        public ActionOrder()
        {
            priority = new List<string>()
            {
                "Issue Fixes",
                "Test"
            };
        }

        public int Compare(string x, string y)
        {
            int result = 0;
            int xInd = priority.IndexOf(x);
            int yInd = priority.IndexOf(y);
            if (xInd >= 0 && yInd >= 0 || (xInd < 0 && yInd < 0))
            {
                result = xInd.CompareTo(yInd);
            }
            else if (xInd < 0)
            {
                result = 1;
            }
            else if (yInd < 0)
            {
                result = -1;
            }

            return result;
        }
    }
}
