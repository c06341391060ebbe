/*
 * Condition operator whose Advance and Retrogress overrides have empty bodies, so calling either
 * performs no action of its own.
 */
using UnityEngine;

namespace CALVEFEN
{
    public class CheckConditonOperator : IConditonOperator
    {
        internal CheckConditonOperator(bool bCheck)
            : base()
        {
        }

        public override void Advance()
        {
        }

        public override void Retrogress()
        {
        }
    }
}
