/*
 * Shared factory, created on first access, that turns a HintType into a hint data object. Its
 * switch has only a default branch, so every type yields a new HintDataDef.
 */
using UnityEngine;

namespace CALVEFEN
{
    public class HintDataCreate
    {
        public HintDataCreate() : base()
        {
        }

        private static HintDataCreate instance = null;
        public static HintDataCreate Instance
        {
            get
            {
                // The public constructor still allows separate instances besides this shared one.
                if (instance == null)
                    instance = new HintDataCreate();
                return instance;
            }
        }

        public HintDataBase Create(HintType eType)
        {
            HintDataBase hintData = null;
            switch (eType)
            {
                default:
                    {
                        hintData = new HintDataDef();
                        break;
                    }
            }
            return hintData;
        }
    }
}
