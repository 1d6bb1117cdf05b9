/*
 * Overrides SetM4Data with an empty body and writes no module data.
 */
using UnityEngine;

namespace M1M3_ToM4 {
    public class Module_Drawar : M4CommonMethod {
        protected override void SetM4Data(ModuleClass content) {
        }
    }
}
