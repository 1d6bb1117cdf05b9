/*
 * Content kinds for commands and conditions; only commands allow several targets.
 */
using UnityEngine;

namespace M4Editor
{
    public enum CommandContentType
    {
        Tagert,
        MultiTarget,
        Value,
        MultiValue
    }

    public enum ConditionContentType
    {
        Tagert,
        Value,
        MultiValue
    }
}
