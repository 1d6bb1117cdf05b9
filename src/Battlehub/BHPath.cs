/*
 * Exposes a single compile-time constant, Root, holding a fixed name.
 */
using Battlehub.Utils;
using Battlehub.RTCommon;

namespace Battlehub
{
    public class BHPath
    {
        public const string Root = "Battlehub";
    }
}
