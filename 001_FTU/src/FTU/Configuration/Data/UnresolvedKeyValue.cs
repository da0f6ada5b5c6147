using System.Collections.Generic;

namespace GartaTix.FTU.Configuration.Data
{
    /// <summary>
    /// A setting whose value can only be found once the symbols it refers to are known
    /// </summary>
    public abstract class UnresolvedKeyValue
    {
        /// <summary>
        /// Tries to find the value and adds it to the symbol table
        /// </summary>
        /// <param name="symbolTable">Symbols known so far</param>
        /// <returns><c>true</c> if resolved or else <c>false</c> to retry in a later pass</returns>
        public abstract bool Resolve(Dictionary<string, string> symbolTable);
    }
}
