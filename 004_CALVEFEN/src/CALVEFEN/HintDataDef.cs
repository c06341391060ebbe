/*
 * Default hint data type, adding nothing to HintDataBase's members.
 */
using UnityEngine;

namespace CALVEFEN
{
    public class HintDataDef : HintDataBase
    {
        public HintDataDef() : base()
        {
        }
    }
}
